/*
 * Drives a falling pickup: each frame it moves down at fallSpeed unless stopped, coins also spin,
 * and it destroys itself when it touches an object tagged "Kill". Its role picks a sprite, and a
 * coin is also shrunk to CoinScale. Any non-coin role can instead show RandomSprite, which hides
 * its real role. The body renderer is found in Awake, so role changes work only after Awake.
 */
using UnityEngine;

public class Prize : MonoBehaviour 
{
	public PrizeRole role;
	public Sprite PointsSprite;
    public Sprite CoinSprite;
    public Sprite HalfSizeSprite;
	public Sprite DoubleSizeSprite;
	public Sprite HalfSpeedSprite;
    public Sprite DoubleSpeedSprite;
	public Sprite InvisiblePlayerSprite;
	public Sprite MissileSprite;
	public Sprite BallSizeSprite;
    public Sprite BottomBlockSprite;
    public Sprite RandomSprite;
	
	private SpriteRenderer ren;
	
	public float fallSpeed = 1.0f;
    public float rotationSpeed = 100.0f;
    public int randomPercentage = 5;
    public float CoinScale = .5f;
    
    private bool stoped;
	
    /// <summary>
    /// Roles start at 0 with Points, so setRole(int) maps 0 to Points, 1 to DoubleSpeed, and so on
    /// in declared order.
    /// </summary>
    public enum PrizeRole
    {
        Points = 0,
        DoubleSpeed,
        HalfSpeed,
        DoubleSize,
        HalfSize,
        BottomBlock,
        Coin,
        Missile,
        IBallSize,
        InvisiblePlayer,
    }

    private void Stop(){
    	stoped = true;
    }
    
    private void Continue(){
    	stoped = false;
    }
    
    private void Destroy(){
    	Destroy(gameObject);
    }
    
    private void setRole(PrizeRole iRole){
    	role = iRole;
    	setSprite(role);
    }
    
    /// <summary>
    /// The int is cast without a range check; a value with no PrizeRole reaches the final else in
    /// setSprite and shows RandomSprite.
    /// </summary>
    private void setRole(int iRole){
    	role = (PrizeRole) iRole;
    	setSprite(role);
    }
    
    public PrizeRole getRole(){
    	return role;
    }
    
    /// <summary>
    /// val is 0 to 99, so with randomPercentage 5 the values 0 to 4 show RandomSprite, 5 chances in
    /// 100. Coins are tested first and never disguised; the role itself stays unchanged.
    /// </summary>
    private void setSprite(PrizeRole iRole){
        int val = Random.Range(0, 100);
        if (iRole == PrizeRole.Coin)
        {
            transform.localScale = new Vector3(CoinScale, CoinScale, CoinScale);
            ren.sprite = CoinSprite;
            
        }
        else if (val < randomPercentage)
        {
            ren.sprite = RandomSprite;
        }
        else if (iRole == PrizeRole.Points)
        {
            ren.sprite = PointsSprite;
        }
        else if (iRole == PrizeRole.HalfSize)
        {
            ren.sprite = HalfSizeSprite;
        }
        else if (iRole == PrizeRole.DoubleSize)
        {
            ren.sprite = DoubleSizeSprite;
        }
        else if (iRole == PrizeRole.DoubleSpeed)
        {
            ren.sprite = DoubleSpeedSprite;
        }
        else if (iRole == PrizeRole.HalfSpeed)
        {
            ren.sprite = HalfSpeedSprite;
        }
        else if (iRole == PrizeRole.InvisiblePlayer)
        {
        	ren.sprite = InvisiblePlayerSprite;
        }
        else if (iRole == PrizeRole.Missile)
        {
        	ren.sprite = MissileSprite;
        }
        else if (iRole == PrizeRole.IBallSize)
        {
        	ren.sprite = BallSizeSprite;
        }
        else if (iRole == PrizeRole.BottomBlock)
        {
            ren.sprite = BottomBlockSprite;
        }
        else
        {
            ren.sprite = RandomSprite;
        }
    }
    
    #region API
    
    void OnTriggerEnter2D(Collider2D coll) {
        if (coll.gameObject.tag == "Kill")
        {
            Destroy(gameObject);
        }
	}
    
    #endregion
    
    #region Unity functions
    void Awake()
    {
		// Expects a child named "body" with a SpriteRenderer; setSprite draws on it.
		ren = transform.Find("body").GetComponent<SpriteRenderer>();
    }

    void Start()
    {
    }

    void Update()
    {
        if (!stoped)
        {
            // Moves in world space, so the prize falls straight down even while rotated, e.g. a
            // spinning coin.
            transform.Translate(0, -fallSpeed * Time.deltaTime, 0, Space.World);
        }

        if (role == PrizeRole.Coin)
        {
            transform.Rotate(new Vector3(0, 0, 1), rotationSpeed * Time.deltaTime);
        }
    }
    
    
    #endregion
}
