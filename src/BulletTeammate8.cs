/*
 * A projectile that, while the game is in play, moves with accumulating velocity until its x
 * passes a stored limit, then destroys itself. Emit or EmitBullet sets its damage and that limit;
 * while the limit stays zero it is destroyed on the next play frame. On first contact with a
 * living zombie or undestroyed haunt it deals damage once and disappears.
 */
using UnityEngine;



public class BulletTeammate8 : MonoBehaviour
{
    public Vector3 velocity;
    public Vector3 accel;

    private int dmg;
    private int idGun;
    private tk2dSprite sprite;

    private float distance;

    private bool isAttacked;


    void Awake()
    {
        sprite = GetComponent<tk2dSprite>();
    }

    void Start()
    {

    }

    void Update()
    {
        if (GameController.instance.state == GameController.State.Play)
        {
            if (transform.position.x < distance && distance != 0)
            {
                transform.position += velocity * Time.deltaTime;
                velocity += accel;
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Destroy takes effect at frame end, so this flag stops a second trigger in the same frame
        // from hitting again.
        if(isAttacked)
        {
            return;
        }

        if (other.tag.Equals("Zombie") && other.gameObject.GetComponent<CharState>().state != CharState.State.Die)
        {
            isAttacked = true;
            Debug.Log("Trigger " + other.name);
            CharState charState = other.gameObject.GetComponent<CharState>();
            charState.Freeze();
            charState.Attacked(new int[] { dmg, idGun});
            Destroy(gameObject);
        }
        else if (other.tag.Equals("Haunt") && other.gameObject.GetComponent<Haunt>().state != Haunt.State.Destroyed)
        {
            isAttacked = true;
            // Haunts always receive -2 as the gun id.
            other.gameObject.GetComponent<Haunt>().Attacked(new int[] { dmg, -2 });
            Destroy(gameObject);
        }
    }

    public void Emit(int[] dmg)
    {
        DUnit unitData = DataManager.unitManager.GetUnitById(8);
        // Limit is current x plus unit 8's range, e.g. x 2 plus range 5 gives 7.
        distance = transform.position.x + unitData.GetRange();
        idGun = -2;
        this.dmg = dmg[0];
    }

    public void EmitBullet(int[] dmgVsId)
    {
        DFunction.SetSprite(sprite, "ice_bullet", gameObject);

        dmg = dmgVsId[0];
        idGun = dmgVsId[1];
        // For a non-positive id, distance is left unchanged.
        if(idGun > 0)
        {
            DWeapon dWeapon = DataManager.weaponManager.GetWeaponById(idGun);
            distance = transform.position.x + dWeapon.GetRange();
        }
    }
}
