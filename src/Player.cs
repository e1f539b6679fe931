/*
 * Builds the player's parts in Awake, each holding a back reference to the player, and turns saved
 * progress into level, speed and damage bonuses. The level getters read through PlayerData and
 * ImproveParam, so they work only after Awake has run. It also answers the physics and animation
 * interfaces by handing out its transform and Rigidbody and by driving its Animator.
 */
using StandartPhysics;
using UnityEngine;

public class Player : MonoBehaviour, IStandartPhysics, IAnimationController
{
    private const float SpeedPerImproveLevel = 0.1f;
    private const float DamagePerImproveLevel = 0.5f;

    public float MaxHealth = 100;

    public PlayerData PlayerData;
    public LootboxData LootboxData;
    public Abilities Abilities;
    public ImproveParams ImproveParam;
    public Ranks Ranks;
    public Perks Perks;
    public MonsterSkin Skin;

    public int Level
    {
        get { return GetPlayerLevel(); }
    }

    void Awake()
    {
        // The parts exist before PlayerData, whose constructor loads the saved data into them.
        Abilities = new Abilities(this);
        ImproveParam = new ImproveParams(this);
        Ranks = new Ranks(this);
        Perks = new Perks(this);
        Skin = new MonsterSkin(this);
        LootboxData = new LootboxData(this);
        PlayerData = new PlayerData(this);
        PlayerData.LoadFirstStartData();
    }

    /// <summary>
    /// Level 1 at 0 exp, and one more for every 100 exp.
    /// </summary>
    public int GetPlayerLevel()
    {
        // Integer division drops the remainder, so 250 exp gives 1 + 2 = 3, and 299 exp still
        // gives 3.
        return 1 + PlayerData.GetPlayerExp() / 100;
    }

    public float GetMaxHealth()
    {
        return MaxHealth;
    }

    public float GetSpeedFromImprove()
    {
        // Each speed improve level adds 0.1, so level 5 gives a bonus of 0.5.
        return ImproveParam.GetImproveParam(ImproveParams.ImproveParamTypes.Speed) * SpeedPerImproveLevel;
    }

    public float GetDamageFromImprove()
    {
        // Each damage improve level adds 0.5, so level 4 gives a bonus of 2.
        return ImproveParam.GetImproveParam(ImproveParams.ImproveParamTypes.Damage) * DamagePerImproveLevel;
    }

    public Transform GetTransform()
    {
        return transform;
    }

    public Rigidbody GetRigidbody()
    {
        return GetComponent<Rigidbody>();
    }

    public void Move(float speed, bool isMoving)
    {
        Animator animator = GetComponent<Animator>();
        // The speed scales how fast the animations play.
        animator.speed = speed;
        // The Animator controller needs a bool parameter with exactly this name.
        animator.SetBool("IsMoving", isMoving);
    }
}
