using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BrickRole = GameManager.BrickRole;
using BrickSprite = GameManager.BrickSprite;

/// <summary>
/// On "Scripts": builds the chosen level's bricks from its level data, keeps them, wins the level
/// when no breakable brick is left, and in endless mode keeps adding rows of random bricks.
/// </summary>
public class BricksContainer : MonoBehaviour
{
    public GameObject brick;
    // Endless mode: the wait between rows starts at deltaTime and shrinks by decreaseTime down to minDeltaTime.
    public float deltaTime = 5f;
    public float minDeltaTime = 2f;
    public float decreaseTime = 0.25f;

    List<GameObject> bricks = new List<GameObject>();

    void Start()
    {
        if (GameManager.endless) return;
        _LevelSaveLoad saveLoad = GetComponent<_LevelSaveLoad>();
        saveLoad.setName(GameManager.getChoosenLevelName());
        LevelData d = saveLoad.LoadLevel()._lData;

        foreach (BrickContainer b in d.BricksTypeList)
            if (Shown(b)) Add(b, b.position, d).SendMessage("setRotation", b.rotation);

        foreach (MovingBrickContainer m in d.MovingBricksTypeList)
        {
            if (!Shown(m)) continue;
            GameObject g = AddMoving(m, m.position, d, m.rotationSpeed);
            g.SendMessage("setVDirection", m.vDirection);
            g.SendMessage("setSpeed", m.speed);
            g.SendMessage("setRotation", m.rotation);
        }

        foreach (CircleContainer c in d.CirclesTypeList)
            for (int i = 0; Shown(c) && i < c.nBricksAround; i++)
            {
                float a = 360f * i / c.nBricksAround;
                float r = a * Mathf.Deg2Rad;
                GameObject g = AddMoving(c, new Vector3(c.x + c.radius * System.MathF.Cos(r), c.y + c.radius * System.MathF.Sin(r), 0f), d, c.speed);
                g.SendMessage("setCenter", c.position);
                g.SendMessage("setRadius", c.radius);
                g.SendMessage("setCircleMode", true);
                // A propeller: each brick points away from the centre.
                if (c.helice) g.SendMessage("setRotation", -a);
            }
    }

    // The editor paints Inactive for "no brick"; such bricks (and NoneSelected) are not played.
    bool Shown(BrickContainer b)
    {
        return b.role != BrickRole.Inactive && b.role != BrickRole.NoneSelected;
    }

    GameObject Add(BrickContainer b, Vector3 position, LevelData d)
    {
        GameObject g = (GameObject)Instantiate(brick, position, Quaternion.identity);
        g.SendMessage("setBricksContainer", this);
        // setRole before setSpriteS: the sprite guard reads the final role.
        g.SendMessage("setRole", b.role);
        g.SendMessage("setSpriteS", b.sprite);
        g.SendMessage("setBrickScale", new Vector3(d.brickXScale, d.brickYScale, 1f));
        g.SendMessage("setPhysics", b.physics);
        g.SendMessage("setGravity", d.gravityScale);
        g.SendMessage("setNHits", b.nHits);
        bricks.Add(g);
        return g;
    }

    GameObject AddMoving(MovingBrickContainer m, Vector3 position, LevelData d, float rotationSpeed)
    {
        GameObject g = Add(m, position, d);
        g.SendMessage("setMovingBrick");
        // The direction first: setRotationSpeed takes its sign.
        g.SendMessage("setHDirection", m.hDirection);
        g.SendMessage("setRotationSpeed", rotationSpeed);
        g.SendMessage("setIgnoreWallsCollisions", m.ignoreWallsCollisions);
        return g;
    }

    // Repulsive bricks need not be broken (Tutorial04 says so), nor can indestructible ones.
    bool Breakable(GameObject b)
    {
        BrickRole r = b.GetComponent<Brick>().role;
        return r != BrickRole.Inactive && r != BrickRole.Indestructible && r != BrickRole.MagneticRepulsive;
    }

    public void RemoveBrick(GameObject b)
    {
        if (!bricks.Remove(b) || GameManager.endless || !Breakable(b)) return;
        List<GameObject> left = bricks.FindAll(Breakable);
        if (left.Count == 0)
            GameManager.EndGame(true, false);
        else if (left.Count == 1)
            left[0].SendMessage("LastBrick");
    }

    public void InitEndLess()
    {
        StartCoroutine(EndLess());
    }

    IEnumerator EndLess()
    {
        LevelData d = new LevelData();
        BrickContainer random = new BrickContainer { role = BrickRole.RandomRole, sprite = BrickSprite._Random };
        float wait = deltaTime, pitch = d.brickXScale + d.spacing;
        int n = (int)((2f * GameManager.width - d.brickXScale) / pitch) + 1;
        while (true)
        {
            // No rows while the game is lost (the Continue question, Game Over).
            while (!GameManager._playing) yield return null;
            foreach (GameObject b in bricks)
                b.transform.position = new Vector3(b.transform.position.x, b.transform.position.y - d.brickYScale - d.spacing, 0f);
            // A row of n bricks centred on x = 0, at the top of the field.
            for (int i = 0; i < n; i++)
                Add(random, new Vector3((i - (n - 1) / 2f) * pitch, GameManager.heigth - d.brickYScale, 0f), d);
            yield return new WaitForSeconds(wait);
            wait = System.Math.Max(minDeltaTime, wait - decreaseTime);
        }
    }
}
