/*
 * Tracks car health from collisions and announces death. Each contact, on enter and on every stay
 * frame, spawns the spark prefab at the first contact point. A hit on the HeadCollider layer sets
 * health to zero, remembers the obstacle's root object and raises HeadColissionEvent. A hit on
 * SideCollider subtracts a per-car damage value read from settings, gated by a timer. Update turns
 * health at or below zero into a single death: it slows time and raises CarIsDeadEvent. A finished
 * continue-after-crash ad destroys the remembered obstacle and restores full health.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using UnityEngine.Advertisements;
public class CarCollideHandler : ServicesProviderRace, IEventHandler {

    const string damageSideKey = "damageSide";
    const string effectName = "spires";
    public float DelaySideDamage = 0.5f;

    public float Health { get; private set; }
    public float DamageSide { get { return GetDamageSide(); } }

    /// <summary>
    /// Latch that stops Update from raising the death event again each frame while health stays at
    /// or below zero.
    /// </summary>
    bool IsDead;
    Timer nextSideDamage;
    CarInfo carInfo;
    GameObject lastCollideHead;
    private GameObject spiresPrefab;

    private void Awake()
    {
        Health = 1f;
        this.spiresPrefab = Resources.Load(effectName) as GameObject;
    }

    void Start ()
    {
        nextSideDamage = new Timer(DelaySideDamage);
        carInfo = GetComponent<CarInfo>();
        EventSystemCommon.Registrate(this);
    }

    private void Update()
    {
        if (!IsDead && Health <= 0)
        {
            IsDead = true;
            StartCoroutine(Slowmore());
            EventSystemCommon.AddEvent(new CarIsDeadEvent());
        }
    }

    private IEnumerator Slowmore()
    {
        Time.timeScale = 0.2f;
        yield return 0;
    }

    public void EventHandler(IEvent gameEvent)
    {
        if (gameEvent is ContinueRaceAfterCrashAdsResultEvent)
        {
            var result = (gameEvent as ContinueRaceAfterCrashAdsResultEvent).Result;
            if (result == ShowResult.Finished)
            {
                if (this.lastCollideHead != null)
                {
                    Destroy(lastCollideHead);
                }
                // Clearing the latch lets Update detect the next death.
                IsDead = false;
                Health = 1f;
            }
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        CollistinHandler(collision);
    }

    private void OnCollisionStay(Collision collision)
    {
        CollistinHandler(collision);
    }

    private bool IsSideCollision(Collision collision)
    {
        return collision.collider.gameObject.layer == LayerMask.NameToLayer("SideCollider");
    }

    private bool IsHeadCollision(Collision collision)
    {
        return collision.collider.gameObject.layer == LayerMask.NameToLayer("HeadCollider");
    }

    private void CollistinHandler(Collision collision)
    {
        // First throws if the collision reports no contact points.
        Instantiate(this.spiresPrefab, collision.contacts.First().point, new Quaternion());

        // The head test comes first, so a head hit never also takes side damage in the same call.
        if (IsHeadCollision(collision))
        {
            lastCollideHead = collision.transform.root.gameObject;
            Health = 0;
            EventSystemCommon.AddEvent(new HeadColissionEvent());
        }
        else if (IsSideCollision(collision) && nextSideDamage.IsReset())
        {
            // Side damage is applied only when nextSideDamage.IsReset() returns true, a timer
            // built from DelaySideDamage in Start.
            Health -= DamageSide;
        }
    }

    private float GetDamageSide()
    {
        // Damage is looked up by the car's name. With the DoubleDurabilityBeforeRace bonus it is
        // halved, e.g. 0.25 becomes 0.125, so full health of 1 lasts eight side hits instead of
        // four.
        var defaultValue = (float)SettingsHolder.Settings["cars"][damageSideKey][carInfo.Name];

        if (BonusesAds.IsHasBonus(AdsType.DoubleDurabilityBeforeRace))
        {
            return defaultValue / 2.0f;
        }

        return defaultValue;
    }
}
