/*
 * Level gathers a level's bricks into one LevelData: each add method fills a container through
 * Fill and appends it to the list for its kind, which is plain, moving or circle. LevelData holds
 * those three lists plus the level-wide scale and timing settings. The containers form a chain
 * from BrickContainer to MovingBrickContainer to CircleContainer, and each class adds its own
 * attribute fields to those of the one before. A brick's position is kept as x and y attributes
 * behind a Vector3 property, so z never reaches the file.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using BrickRole = GameManager.BrickRole;
using BrickSprite = GameManager.BrickSprite;

/// <summary>
/// A level as the editor saves it and BricksContainer builds it; written and read with
/// XmlSerializer, so the data classes keep public fields and parameterless constructors.
/// </summary>
public class Level
{
    /// <summary>
    /// The add methods only ever append to this object's lists and never remove or reorder, so
    /// bricks stay in the order they were added.
    /// </summary>
    public LevelData _lData = new LevelData();

    public void addBrick(int index, Vector3 position, int role, int sprite, bool physics, int nHits, float rotation)
    {
        _lData.BricksTypeList.Add(Fill(new BrickContainer(), position, role, sprite, physics, nHits, rotation));
    }

    public void addMovingBrick(int index, Vector3 position, int role, int sprite, bool physics, float hDirection, float vDirection,
        bool isCircle, float radius, float speed, bool ignoreWallsCollisions, int nHits, float rotationSpeed, float rotation)
    {
        // Fill returns the same object typed as MovingBrickContainer, so the moving-only fields
        // can be set on it before it joins the list.
        MovingBrickContainer b = Fill(new MovingBrickContainer(), position, role, sprite, physics, nHits, rotation);
        b.hDirection = hDirection;
        b.vDirection = vDirection;
        b.isCirclePath = isCircle;
        b.radius = radius;
        b.speed = speed;
        b.ignoreWallsCollisions = ignoreWallsCollisions;
        b.rotationSpeed = rotationSpeed;
        _lData.MovingBricksTypeList.Add(b);
    }

    // A circle is stored once: its centre, and nBricksAround bricks are spaced round it in play.
    // speed is the rotation speed (the editor passes it so).
    public void addCircle(int index, Vector3 position, int role, int sprite, bool physics, float hDirection, float radius,
        float speed, bool ignoreWallsCollisions, int nBricksAround, bool helice, int nHits)
    {
        // Rotation is fixed at 0 here. vDirection, isCirclePath and rotationSpeed keep their
        // defaults of 0, false and 0, because this method takes none of them.
        CircleContainer c = Fill(new CircleContainer(), position, role, sprite, physics, nHits, 0f);
        c.hDirection = hDirection;
        c.radius = radius;
        c.speed = speed;
        c.ignoreWallsCollisions = ignoreWallsCollisions;
        c.nBricksAround = nBricksAround;
        c.helice = helice;
        _lData.CirclesTypeList.Add(c);
    }

    /// <summary>
    /// role and sprite are cast without a check, so a number that matches no enum member is stored
    /// as it is, and XmlSerializer throws when it has to write such a value. Position goes through
    /// the x/y setter, which drops z.
    /// </summary>
    static T Fill<T>(T b, Vector3 position, int role, int sprite, bool physics, int nHits, float rotation) where T : BrickContainer
    {
        b.position = position;
        b.role = (BrickRole)role;
        b.sprite = (BrickSprite)sprite;
        b.physics = physics;
        b.nHits = nHits;
        b.rotation = rotation;
        return b;
    }
}

public class LevelData
{
    [XmlAttribute] public string name;
    /// <summary>
    /// XmlSerializer creates a LevelData with the parameterless constructor before it reads the
    /// attributes. An attribute missing from a file therefore keeps its initializer here; for
    /// example brickXScale reads back as 2 and minDeltaTime as 2.
    /// </summary>
    [XmlAttribute] public float gravityScale, brickXScale = 2f, brickYScale = 0.75f, spacing = 0.1f, deltaTime = 5f, minDeltaTime = 2f;
    [XmlAttribute] public bool grow, decreaseTime;
    [XmlAttribute] public int nGrows;
    /// <summary>
    /// Each add method puts only its exact type into its list. XmlSerializer accepts a derived type
    /// in a base-typed list only when that type is declared to it, and none of these classes
    /// declares one.
    /// </summary>
    public List<BrickContainer> BricksTypeList = new List<BrickContainer>();
    public List<MovingBrickContainer> MovingBricksTypeList = new List<MovingBrickContainer>();
    public List<CircleContainer> CirclesTypeList = new List<CircleContainer>();
}

// Roles and colours are written by name, so the files do not depend on the enums' numbers.
public class BrickContainer
{
    [XmlAttribute] public float x, y;
    [XmlAttribute] public BrickRole role;
    [XmlAttribute] public BrickSprite sprite;
    [XmlAttribute] public bool physics;
    /// <summary>
    /// A brick saved with no nHits attribute reads back needing 2 hits.
    /// </summary>
    [XmlAttribute] public int nHits = 2;
    [XmlAttribute] public float rotation;

    /// <summary>
    /// XmlIgnore keeps the Vector3 out of the file, and x and y carry its value instead. Setting
    /// (1.5, −2, 3) stores x 1.5 and y −2, and the getter then gives back (1.5, −2, 0).
    /// </summary>
    [XmlIgnore]
    public Vector3 position
    {
        get { return new Vector3(x, y, 0f); }
        set { x = value.x; y = value.y; }
    }

    public int getNHitsNeeded() { return nHits; }
    public float getRotation() { return rotation; }
}

public class MovingBrickContainer : BrickContainer
{
    /// <summary>
    /// These initializers also apply when a file is read. A moving brick saved without speed moves
    /// at 1, one saved without hDirection gets 1, and one saved without vDirection gets 0.
    /// </summary>
    [XmlAttribute] public float hDirection = 1f, vDirection, speed = 1f, radius = 2f, rotationSpeed;
    [XmlAttribute] public bool isCirclePath, ignoreWallsCollisions;

    public float getRotationSpeed() { return rotationSpeed; }
    public float getHDirection() { return hDirection; }
    public float getSpeed() { return speed; }
    public float getRadius() { return radius; }
}

public class CircleContainer : MovingBrickContainer
{
    /// <summary>
    /// A circle read without this attribute has a single brick around its centre.
    /// </summary>
    [XmlAttribute] public int nBricksAround = 1;
    [XmlAttribute] public bool helice;

    public int getNBricksAround() { return nBricksAround; }
    public bool getHelice() { return helice; }
}
