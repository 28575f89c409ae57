/*
 * Implements a physics-driven arena character: stats, a small integer state machine, four
 * interchangeable role bodies, screen-space UI that trails it, knockback, death, revival, props,
 * thrown stones and timed visual effects. Unity's Awake, Start, Update and FixedUpdate only
 * forward to virtual OnAwake, OnStart, OnUpdate and OnFixedUpdate hooks, so subclasses extend
 * behaviour by overriding hooks and the On* event methods. Combat flows Attack to Hurt to the
 * health bar; a lethal hit runs KnockBackToDie, which invokes Die, then Dying, then a sinking
 * tween ending in OnDead, which hands the actor back to its spawner. Revive and OnRevive bring it
 * back to STANDING. Every type-indexed property reads arrays that OnAwake fills, so none of them
 * may be used before it runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Actor : AITarget
{
    public const float maxHealth = 100;
    public const float baseDamage = 40;
    public const float moveSpeed = 5;
    public const float turnSpeed = 9;
    public const float runAnimSpeedMultiply = 0.5f;
    public const float collisionExplodeForce = 500f;
    public const float collisionExplodeRadius = 5f;
    public const float attackRange = 7;
    public const float uiOffsetY = 1.8f;
    public const float uiFollowSpeed = 20;
    public const int maxLevel = 9;
    /// <summary>
    /// Each level adds this fraction to the uniform scale: level 3 gives 1 + 3 * 0.1 = 1.3.
    /// </summary>
    public const float levelScaleDelta = 0.1f;
    /// <summary>
    /// OnStart sets kills to level times this value, so a level-2 actor starts with 6 kills.
    /// </summary>
    public const int initKillsPerLevel = 3;
    public const float ejectForce = 1;
    public const float dropLifeTime = 5;

    /// <summary>
    /// Non-negative states are the ones in which the actor may act: controllable requires state
    /// &gt;= STANDING and Knock requires state &gt;= 0. The negative states block movement,
    /// collisions and further knockback.
    /// </summary>
    public const int STANDING = 0;
    public const int MOVING = 1;
    public const int HITTING = -1;
    public const int DYING = -2;
    public const int DEAD = -3;

    /// <summary>
    /// knockBackDelay is the time before the Stand or Die callback passed to KnockBack runs.
    /// dieDelay separates Die from Dying. throwDelay is the gap between starting a throw and
    /// releasing the stone.
    /// </summary>
    private const float knockBackDelay = 0.5f;
    private const float dieDelay = 0.5f;
    private const float throwDelay = 0.05f;

    class Comparer : IComparer<Actor>
    {
        /// <summary>
        /// Subtracting x's score from y's gives a descending order: with x at 10 and y at 30 the
        /// result is 20, so x sorts after y.
        /// </summary>
        public int Compare(Actor x, Actor y)
        {
            return y.score - x.score;
        }
    }
    /// <summary>
    /// The comparer holds no state, so one shared instance serves every sort.
    /// </summary>
    static readonly Comparer comparer = new Comparer();

    /// <summary>
    /// Sorts in place by score, using the descending comparer above.
    /// </summary>
    public static void SortByScore(Actor[] actors)
    {
        // The same array is reordered with the highest score first.
        Array.Sort(actors, comparer);
    }

    public float health = maxHealth; // 生命值
    /// <summary>
    /// attack and defence act as multipliers in Attack(other): damage = 40 * attack /
    /// other.defence. The level setter raises both to at least 1 + level * 0.1 and never lowers
    /// them.
    /// </summary>
    public float attack = 1; // 攻击力
    public float defence = 1; // 防御力
    public float speed = moveSpeed; // 速度

    public int bolls; // 医疗球数量
    public string nickname;
    public Color color;
    /// <summary>
    /// An actor starts DEAD, so OnUpdate does nothing until Revive and then OnRevive set it to
    /// STANDING.
    /// </summary>
    public int state = DEAD;

    /// <summary>
    /// Indexes skins, skillCasts, renderers and the children of Roles. Values 0 to 2 are the normal
    /// forms; 3 is the form the invincible setter switches to.
    /// </summary>
    public int type;    // actor class
    /// <summary>
    /// Zero-based. The level mark shows level + 1.
    /// </summary>
    private int _level;    // upgrade class/stage
    /// <summary>
    /// Rank 0 shows the crown above the nickname in UpdateUI.
    /// </summary>
    public int rank = -1;

    public int score;
    public int kills;

    /// <summary>
    /// One slot per type 0 to 3, filled in OnAwake.
    /// </summary>
    protected GameManager.Skin[] skins = new GameManager.Skin[4];   // actor skin
    /// <summary>
    /// Any positive value means dashing. OnUpdate then forces the velocity along the facing every
    /// frame, and Move is ignored.
    /// </summary>
    public float dashSpeed;
    public bool inverting;
    public bool sneaking;
    /// <summary>
    /// Stores the type held before invincibility so that turning it off can restore it.
    /// </summary>
    private int originType;
    /// <summary>
    /// Holds a System.Type rather than an object. UseProp adds Buff subclasses as components on
    /// this actor and launches any other type as a projectile.
    /// </summary>
    public Type propType;  // 拥有的道具

    protected ActorSpawner spawner;
    protected Rigidbody body;
    protected Collider coll;
    protected AudioSource audioSource;
    protected Transform roles;
    protected RectTransform nicknameUI;
    protected RectTransform healthBarUI;
    protected RectTransform expBarUI;
    protected RectTransform levelMarkUI;
    protected RectTransform effectStatesUI;
    protected Transform crown;
    protected UnityEngine.UI.Text nicknameText;
    protected HealthBar healthBar;
    protected ExpBar expBar;
    protected LevelMark levelMark;
    protected GameObject lockMarker;
    protected SpriteRenderer mapMarkerRenderer;
    protected Transform effects;
    protected ParticleSystem levelUpEffect;
    protected ParticleSystem dashEffect;
    protected ParticleSystemRenderer dashEffectRenderer;
    protected ParticleSystem stunEffect;
    protected ParticleSystem changeEffect;
    protected ParticleSystem castEffect;
    protected Transform stunState;
    protected ParticleSystem healingEffect;
    protected ParticleSystem poisonEffect;
    protected ParticleSystem shieldEffect;
    protected ParticleSystem speedUpEffect;
    protected ParticleSystem slowDownEffect;
    protected ParticleSystem confuseEffect;
    /// <summary>
    /// Set on every accepted Hurt and cleared in OnDead.
    /// </summary>
    protected Actor foe; // 死于谁之手
    /// <summary>
    /// Captured after OnAwake's 180-degree flip. The death sinking and the revive spin restore this
    /// rotation.
    /// </summary>
    protected Quaternion originRolesRotation;

    protected SkillCast[] skillCasts = new SkillCast[4];

    /// <summary>
    /// All three arrays are filled per type in OnAwake. normalMaterials keeps each renderer's
    /// instanced material so that ResetRendererMaterials can put it back.
    /// </summary>
    protected SkinnedMeshRenderer[] renderers = new SkinnedMeshRenderer[4];
    protected Renderer[][] subRenderers = new Renderer[4][];
    protected Material[] normalMaterials = new Material[4];
    protected Shader normalShader;
    protected Shader transparentShader;

    /// <summary>
    /// OnAwake assigns this on every pass of its loop, so it ends as the rig of the role with the
    /// highest index, 3.
    /// </summary>
    protected Transform stoneRig;
    protected StoneProjectile stoneProjectile;  // 手持飞石
    /// <summary>
    /// True between ThrowStone and the stone's release. It makes controllable false, so Move is
    /// ignored and the state is not recomputed during the wind-up.
    /// </summary>
    private bool throwing;

    /// <summary>
    /// Takes a world point above the actor, raised further as the actor grows (scale 1.5 gives 1.8
    /// * 1.5 = 2.7 units), projects it to screen space through Camera.main and drops z so it can
    /// place canvas elements.
    /// </summary>
    protected Vector3 uiPosition
    {
        get
        {
            Vector3 offsetPosition = transform.position.OffsetY(uiOffsetY * transform.localScale.y);
            return Camera.main.WorldToScreenPoint(offsetPosition).NewZ(0);
        }
    }

    public int level
    {
        get { return _level; }
        set
        {
            // The body runs only when the value changes, so setting the same level again neither
            // rescales nor touches the stats. Restart's level = 0 brings the scale back to 1 but
            // keeps the raised attack and defence.
            if (_level != value)
            {
                _level = value;
                float k = 1 + level * levelScaleDelta;
                transform.localScale = Vector3.one * k;
                attack = Mathf.Max(attack, k);
                defence = Mathf.Max(defence, k);
                if (levelMark != null)
                {
                    levelMark.level = level + 1;
                }
            }
        }
    }

    public bool moving { get { return state == MOVING; } }
    public bool standing { get { return state == STANDING; } }
    public bool hitting { get { return state == HITTING; } }
    public bool dying { get { return state == DYING; } }
    public bool dead { get { return state == DEAD; } }
    /// <summary>
    /// Only STANDING or MOVING, and only when no stone throw is winding up.
    /// </summary>
    public bool controllable { get { return state >= STANDING && !throwing; } }
    public bool dashing { get { return dashSpeed > 0; } }
    /// <summary>
    /// These flags are derived from whether the effect objects are active or playing. They read
    /// false until the matching Start method first fetches the effect.
    /// </summary>
    public bool stunned { get { return stunState != null && stunState.gameObject.activeSelf; } }
    public bool healing { get { return healingEffect != null && healingEffect.isPlaying; } }
    public bool poisoning { get { return poisonEffect != null && poisonEffect.isPlaying; } }
    public bool shielding { get { return shieldEffect != null && shieldEffect.isPlaying; } }
    public bool confusing { get { return confuseEffect != null && confuseEffect.isPlaying; } }
    public bool invincible
    {
        get { return type == 3; }
        set
        {
            // Only true on a non-invincible actor saves the current type. Any other call,
            // including true while already invincible, falls into the else branch and restores
            // originType.
            if (value && type != 3)
            {
                originType = type;
                type = 3;
                UpdateRolesByType();
            }
            else
            {
                type = originType;
                UpdateRolesByType();
            }
        }
    }

    /// <summary>
    /// Types 0 to 2 use a layer per role. Type 3 and any other value use the shared actor layer,
    /// which shield, sneak and death also switch to temporarily.
    /// </summary>
    public int roleLayer { get { return type < 3 && type >= 0 ? GameManager.instance.roleLayers[type] : GameManager.instance.actorLayer; } }
    public GameManager.Skin skin { get { return skins[type]; } }
    public GameManager.Skill skill { get { return skin.skill; } }
    public Sprite skillIcon { get { return skill.icon; } }
    public SkillCast skillCast { get { return skillCasts[type]; } }

    /// <summary>
    /// Looks up the icon by the held prop type's simple name, or returns null when no prop is held.
    /// </summary>
    public Sprite GetPropIcon(int index)
    {
        return propType != null ? GameManager.instance.GetPropIcon(propType.Name) : null;
    }

    /// <summary>
    /// Uses the child of Roles at index type. OnAwake ensures at least four children exist.
    /// </summary>
    protected Transform role { get { return roles.GetChild(type); } }
    public Color roleColor { get { return GameManager.instance.roleColors[type]; } }
    public Animator roleAnimator { get { return role.GetComponent<Animator>(); } }
    protected SkinnedMeshRenderer roleRenderer { get { return renderers[type]; } }
    protected Sprite mapMarkerSprite { get { return GameManager.instance.mapMarkers[type]; } }
    protected Mesh dashMesh { get { return GameManager.instance.roleMeshes[type]; } }

    public bool hasProp { get { return propType != null; } }
    public bool hasStone { get { return stoneProjectile != null; } }

    /// <summary>
    /// Attack only proceeds against targets for which this is true, that is, health above zero.
    /// </summary>
    public override bool IsValid()
    {
        return health > 0f;
    }

    /// <summary>
    /// Each Unity message forwards to its virtual hook so subclasses override the hook rather than
    /// the message.
    /// </summary>
    void Awake()
    {
        OnAwake();
    }

    void Start()
    {
        OnStart();
    }

    void Update()
    {
        OnUpdate();
    }

    void FixedUpdate()
    {
        OnFixedUpdate();
    }

    /// <summary>
    /// Ignored while invincible. The modulo keeps normal types in 0 to 2 (5 becomes 2), so type 3
    /// is reached only through the invincible setter.
    /// </summary>
    public void SetType(int t)
    {
        if (invincible)
        {
            return;
        }
        t %= 3;
        if (type != t)
        {
            type = t;
            UpdateRolesByType();
        }
    }

    public void PlaySound(string name, float volumeScale = 1f)
    {
        GameManager.instance.PlaySound(audioSource, name, volumeScale);
    }

    /// <summary>
    /// Resets stats, caches components, halves the Roles scale and turns it 180 degrees, then
    /// prepares all four types before showing type 0. The shader is captured last, from the type-0
    /// renderer's shared material.
    /// </summary>
    protected virtual void OnAwake()
    {
        speed = moveSpeed;
        health = maxHealth;
        body = GetComponent<Rigidbody>();
        coll = GetComponent<Collider>();
        audioSource = GetComponent<AudioSource>();
        roles = transform.Find("Roles");
        roles.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        roles.Rotate(0, 180, 0);
        originRolesRotation = roles.localRotation;
        lockMarker = transform.Find("LockMarker").gameObject;
        mapMarkerRenderer = transform.Find("MapMarker").GetComponent<SpriteRenderer>();
        effects = transform.Find("Effects");
        for (int i = 0; i < renderers.Length; ++i)
        {
            skins[i] = SetupSkin(i);
            // Adds one SkillCast component per type on this GameObject. Casting always goes
            // through the one at the current type's index.
            skillCasts[i] = (SkillCast)gameObject.AddComponent(skins[i].skill.castType);
            skillCasts[i].data = skins[i].skill.data;
            Transform role;
            // If the prefab has fewer than four roles, the missing ones are instantiated from
            // actorPrefab at the Roles origin, so every later index up to 3 is valid.
            if (i < roles.childCount)
            {
                role = roles.GetChild(i);
            }
            else
            {
                role = Instantiate(GameManager.instance.actorPrefab).transform;
                role.SetParent(roles, false);
                role.localPosition = Vector3.zero;
            }
            renderers[i] = role.Find("mesh").GetComponent<SkinnedMeshRenderer>();
            subRenderers[i] = role.GetComponentsInChildren<Renderer>();
            // Reading .material gives each renderer its own instance, and that instance is what
            // ResetRendererMaterials restores.
            normalMaterials[i] = renderers[i].material;
            stoneRig = role.GetComponent<Bone>().stoneRig;
        }
        type = 0;
        UpdateRolesByType();
        // Runs after UpdateRolesByType, so roleRenderer is the type-0 renderer.
        normalShader = roleRenderer.sharedMaterial.shader;
        transparentShader = Shader.Find("Transparent/Diffuse");
    }

    /// <summary>
    /// Virtual so subclasses can pick skins. The base picks a random skin for each type.
    /// </summary>
    protected virtual GameManager.Skin SetupSkin(int type)
    {
        return GameManager.instance.GetRandomSkin(type);
    }

    /// <summary>
    /// UI is created only when a GameController exists. Without one, every UI field stays null, and
    /// UpdateUI, SetUIActive, Hurt and Heal depend on healthBarUI and healthBar being set.
    /// </summary>
    protected virtual void OnStart()
    {
        spawner = GetComponentInParent<ActorSpawner>();
        if (GameController.GetInstance() != null)
        {
            nicknameUI = GameController.GetInstance().CreateNickname();
            healthBarUI = GameController.GetInstance().CreateHealthBar();
            expBarUI = GameController.GetInstance().CreateExpBar();
            levelMarkUI = GameController.GetInstance().CreateLevelMark();
            effectStatesUI = GameController.GetInstance().CreateEffectStates();
            nicknameText = nicknameUI.GetComponent<UnityEngine.UI.Text>();
            nicknameText.color = color;
            nicknameText.text = nickname;
            crown = nicknameUI.Find("Crown");
        }
        UpdateUI();
        if (healthBarUI != null)
        {
            healthBar = healthBarUI.GetComponent<HealthBar>();
            healthBar.InitHealth(health, maxHealth);
        }
        if (expBarUI != null)
        {
            expBar = expBarUI.GetComponent<ExpBar>();
            // With the default level 0 this gives 0 kills. A level set before Start yields level *
            // 3.
            kills = level * initKillsPerLevel;
            // Picks a random experience value between the thresholds of the current and next
            // level, so actors begin partway through a level. The score starts at that value
            // rounded, and the level becomes whatever ExpBar.InitExp reports for it.
            float initialExp = UnityEngine.Random.Range(EzLevelExp.GetExpAtLevel(level), EzLevelExp.GetExpAtLevel(level + 1));
            score = Mathf.RoundToInt(initialExp);
            level = expBar.InitExp(initialExp);
        }
        if (levelMarkUI != null)
        {
            levelMark = levelMarkUI.GetComponent<LevelMark>();
            levelMark.level = level + 1;
        }
        gameObject.name = nickname;
    }

    /// <summary>
    /// The order matters. A dash first forces velocity, stun then overrides it by stopping the dash
    /// and sleeping the body, and only after that is STANDING or MOVING taken from whether the
    /// rigidbody sleeps.
    /// </summary>
    protected virtual void OnUpdate()
    {
        if (dead)
        {
            return;
        }
        if (dashing)
        {
            body.velocity = transform.forward * dashSpeed;
        }
        if (stunned)
        {
            StopDash();
            body.velocity = Vector3.zero;
            body.Sleep();
        }
        if (controllable)
        {
            state = body.IsSleeping() ? STANDING : MOVING;
        }
        // Pins the actor to the y = 0 plane every frame, including while explosion forces from
        // KnockBack would lift it.
        transform.position = transform.position.NewY(0);
        // Keeps a held stone exactly at the rig's origin, unscaled and unrotated, whatever the
        // animation does.
        if (stoneProjectile != null)
        {
            stoneProjectile.transform.localScale = Vector3.one;
            stoneProjectile.transform.localPosition = Vector3.zero;
            stoneProjectile.transform.localRotation = Quaternion.identity;
        }
        UpdateUI();
        roleAnimator.SetBool("Run", moving);
        // Scales the run animation with current speed: a speed of 7.5 against the base 5 gives 1.5
        // * 0.5 = 0.75.
        roleAnimator.SetFloat("RunSpeed", (speed / moveSpeed) * runAnimSpeedMultiply);
    }

    protected virtual void OnFixedUpdate()
    {
    }

    //应该在UpdateLate函数中update，在OnUpdate函数将会造成UI与角色运动不同步
    protected virtual void UpdateUI()
    {
        // Each element eases toward its own offset from uiPosition. With uiFollowSpeed 20 at 60
        // frames per second, about a third of the remaining distance is covered per frame. Offsets
        // are multiplied by each element's lossyScale so they hold their spacing when the canvas
        // scales. The exp bar copies the level mark's position instead of easing on its own.
        if (healthBarUI != null)
        {
            Vector3 orgUIPosition = uiPosition;
            levelMarkUI.position = Vector3.Lerp(levelMarkUI.position, orgUIPosition.OffsetXY(-55 * levelMarkUI.lossyScale.x, 20 * levelMarkUI.lossyScale.y), uiFollowSpeed * Time.deltaTime);
            expBarUI.position = levelMarkUI.position;
            healthBarUI.position = Vector3.Lerp(healthBarUI.position, orgUIPosition.OffsetXY(20 * healthBarUI.lossyScale.x, 10 * healthBarUI.lossyScale.y), uiFollowSpeed * Time.deltaTime);
            nicknameUI.position = Vector3.Lerp(nicknameUI.position, orgUIPosition.OffsetXY(-30 * nicknameUI.lossyScale.x, 25 * nicknameUI.lossyScale.y), uiFollowSpeed * Time.deltaTime);
            effectStatesUI.position = Vector3.Lerp(effectStatesUI.position, orgUIPosition.OffsetY(70 * effectStatesUI.lossyScale.y), uiFollowSpeed * Time.deltaTime);
            nicknameText.color = color;
            crown.gameObject.SetActive(rank == 0);
        }
    }

    /// <summary>
    /// Sets the GameObject's layer for the current type, stops any tween on the newly selected role
    /// and enables only that type's renderers.
    /// </summary>
    protected virtual void UpdateRolesByType()
    {
        gameObject.layer = roleLayer;
        // role already reflects the new type here, so tweens on the previously shown role are not
        // stopped.
        iTween.Stop(role.gameObject);
        // 设置外显, renderers[] 存储所有角色，只显示当前角色
        for (int i = 0; i < roles.childCount; ++i)
        {
            renderers[i].enabled = i == type;
            foreach (Renderer r in subRenderers[i])
            {
                r.enabled = (i == type);
            }
        }
        mapMarkerRenderer.sprite = mapMarkerSprite;
    }

    public virtual void Move(Vector3 offset)
    {
        if (!controllable || dashing || stunned)
        {
            return;
        }
        offset.y = 0;
        if (confusing)
        {
            offset = -offset;   // 搞反方向
        }
        // Inputs shorter than the physics sleep threshold count as no input: the body is stopped
        // and put to sleep, which OnUpdate then reads as STANDING.
        if (offset.magnitude > Physics.sleepThreshold)
        {
            Quaternion targetRotation = Quaternion.LookRotation(offset.normalized);
            // Velocity follows the current facing, not the input direction, so turning eases in
            // over several frames at turnSpeed.
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, turnSpeed * Time.deltaTime);
            body.velocity = transform.forward * speed;
        } else
        {
            body.velocity = Vector3.zero;
            body.Sleep();
        }
    }

    /// <summary>
    /// Ignored while dying, dead or shielded. A Player always takes a flat 10 whatever damage was
    /// passed in. Health is whatever the health bar returns, so the bar must exist.
    /// </summary>
    public virtual void Hurt(float damage, Actor foe)
    {
        if (dying || dead || shielding)
        {
            return;
        }
        if (this is Player)
        {
            damage = 10f;
        }
        this.foe = foe;
        health = healthBar.Hurt(damage);
        OnDamage();
    }

    public virtual void Heal(float recover)
    {
        if (dying || dead)
        {
            return;
        }
        health = healthBar.Heal(recover);
    }

    // 得到经验之后需要判断一下是否升级了。
    public virtual void GainExp(float exp)
    {
        // The score is rounded on every gain: 10 plus 2.6 gives 13.
        score = Mathf.RoundToInt(score + exp);
        if (expBar != null)
        {
            int newLevel = expBar.Gain(exp);
            // Several levels gained at once still produce one OnLevelUp call, and the level never
            // drops here.
            if (newLevel > level)
            {
                level = newLevel;
                OnLevelUp();
            }
        }
    }

    /// <summary>
    /// The level-up particle effect is fetched on first use and reused afterwards.
    /// </summary>
    protected virtual void OnLevelUp()
    {
        if (levelUpEffect == null)
        {
            levelUpEffect = GetEffect<ParticleSystem>("LevelUp");
        }
        levelUpEffect.Play();
    }

    /// <summary>
    /// Both Enter and Stay react, so two controllable actors in contact keep repelling each other.
    /// Once knocked back they are HITTING and not controllable, so repeats pause until Stand runs.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (!controllable)
        {
            return;
        }
        Actor other = collision.gameObject.GetComponent<Actor>();
        if (other != null)
        {
            OnCollidedWithActor(other);
        }
    }

    void OnCollisionStay(Collision collision)
    {
        if (!controllable)
        {
            return;
        }
        Actor other = collision.gameObject.GetComponent<Actor>();
        if (other != null)
        {
            OnCollidedWithActor(other);
        }
    }

    /// <summary>
    /// Knocks both actors apart, each away from the other's position. If the other actor's
    /// collision callback runs afterwards, its controllable check fails because this call already
    /// set it to HITTING.
    /// </summary>
    protected virtual void OnCollidedWithActor(Actor other)
    {
        if (other.controllable)
        {
            KnockBackByHit(other.transform.position);
            other.KnockBackByHit(transform.position);
            OnDogfall();
        }
    }

    #region Events

    protected virtual void OnAttack()
    {
    }

    protected virtual void OnDamage()
    {
    }

    protected virtual void OnDogfall()
    {
    }

    #endregion

    #region Actions
    /// <summary>
    /// Worked example: attack 1.3 against defence 1 deals 40 * 1.3 / 1 = 52 before Hurt applies its
    /// own rules.
    /// </summary>
    public void Attack(Actor other)
    {
        Attack(other, baseDamage * attack / other.defence);
    }

    /// <summary>
    /// Hurt runs first, and the kill check reads the target's health afterwards. A hit that leaves
    /// health at or below zero counts as a kill and sends the target through Die; any other hit,
    /// including one absorbed by a shield, only knocks it back.
    /// </summary>
    public void Attack(Actor other, float damage)
    {
        if (other.IsValid())
        {
            other.Hurt(damage, this);
            OnAttack();
            if (other.health <= 0)
            {
                OnKill(other);
                other.KnockBackToDie(transform.position);
            }
            else
            {
                other.KnockBackByHit(transform.position);
            }
        }
    }

    /// <summary>
    /// Virtual so subclasses can add kill rewards. The base counts the kill and shows a hint.
    /// </summary>
    public virtual void OnKill(Actor other, bool usePoison = false)
    {
        kills += 1;
        KillsHintSpawner.Spawn(this, other);
    }

    /// <summary>
    /// Applies a mass-independent velocity change only to a standing or moving actor, then returns
    /// it to STANDING after duration seconds through Stand.
    /// </summary>
    public void Knock(Vector3 force, float duration)
    {
        if (state >= 0)
        {
            state = HITTING;
            body.velocity = Vector3.zero;
            body.angularVelocity = Vector3.zero;
            body.AddForce(force, ForceMode.VelocityChange);
            Invoke("Stand", duration);
        }
    }

    /// <summary>
    /// The callback name is invoked by reflection after knockBackDelay. It must be a method on this
    /// class, such as "Stand" or "Die".
    /// </summary>
    public void KnockBack(Vector3 position, float force, float radius, string callback)
    {
        // A dying or dead actor ignores further knockback, which keeps a second lethal hit from
        // queueing another callback.
        if (dying || dead)
        {
            return;
        }
        state = HITTING;
        if (dashing)
        {
            StopDash();
        }
        // Being hit ends any dash and any active Sneak component before the explosion force is
        // applied from a standstill.
        Sneak sneak = GetComponent<Sneak>();
        if (sneak != null)
        {
            sneak.Deactivate();
        }
        body.velocity = Vector3.zero;
        body.angularVelocity = Vector3.zero;
        body.AddExplosionForce(force, position, radius);
        roleAnimator.SetBool("Run", false);
        // The callback is looked up by name, so renaming Stand or Die breaks every knockback that
        // passes it.
        Invoke(callback, knockBackDelay);
    }

    // 碰撞时被击飞
    private void KnockBackByHit(Vector3 position)
    {
        KnockBack(position, collisionExplodeForce, collisionExplodeRadius, "Stand");
    }

    // 碰撞至死
    private void KnockBackToDie(Vector3 position)
    {
        Debug.Log(name + " ==> KnockBackToDie: state=" + state);
        KnockBack(position, collisionExplodeForce, collisionExplodeRadius, "Die");
        gameObject.layer = GameManager.instance.actorLayer; // 死亡之后还是可以受力飞行，不能穿墙
    }

    // 硬直恢复，站立，准备移动
    protected virtual void Stand()
    {
        // A Stand queued by an earlier knockback may fire after death has begun. This guard keeps
        // it from reviving the actor.
        if (dying || dead)
        {
            return;
        }
        state = STANDING;
    }

    public virtual void Die()
    {
        // The guard makes repeated Die calls harmless: only the first one clears effects, recycles
        // a held stone, triggers the death animation and schedules Dying.
        Debug.Log(name + " ==> Die: state=" + state);
        if (dying || dead)
        {
            return;
        }
        state = DYING;
        throwing = false;
        CancelAllEffect();
        if (stoneProjectile != null)
        {
            stoneProjectile.Recycle();
            stoneProjectile = null;
        }
        roleAnimator.SetBool("HandsUp", false);
        roleAnimator.SetBool("Throw", false);
        roleAnimator.SetTrigger("Dead");
        Invoke("Dying", dieDelay);
    }

    // 死亡状态，Role下沉
    void Dying()
    {
        // Runs the OnDying hook, then sinks the roles half a unit over one second. iTween calls
        // OnDead by name on this GameObject when the tween completes.
        OnDying();
        // 下沉
        iTween.MoveBy(roles.gameObject, iTween.Hash("time", 1, "y", -0.5f, "easetype", iTween.EaseType.easeOutSine, "oncomplete", "OnDead", "oncompletetarget", gameObject));
    }

    /// <summary>
    /// The collider is disabled here and re-enabled only in OnRevive, so a sinking or dead actor
    /// can't be hit.
    /// </summary>
    protected virtual void OnDying()
    {
        coll.enabled = false;
        SetUIActive(false);
        Drop();
    }

    /// <summary>
    /// Clears the prop and killer, restores the Roles transform and hides it, then hands the actor
    /// to its spawner. The DEAD state makes OnUpdate skip it from then on.
    /// </summary>
    protected virtual void OnDead()
    {
        propType = null;
        foe = null;
        state = DEAD;
        roles.localPosition = Vector3.zero;
        roles.localRotation = originRolesRotation;
        roles.gameObject.SetActive(false);
        lockMarker.SetActive(false);
        // spawner comes from OnStart, so an actor without an ActorSpawner parent can't finish
        // dying here.
        spawner.RecycleActor(this);
        UpdateUI();
    }

    protected void Drop()
    {
        // Each drop is launched with a unit-length impulse that points upward and leans one unit
        // in x (the health ball) or in z (the big exp ball).
        Vector3 hover1 = transform.localPosition;
        // Shifts x one unit toward zero: 4 becomes 3 and -4 becomes -3. Zero is not below zero, so
        // it becomes -1.
        hover1.x = hover1.x < 0 ? hover1.x + 1 : hover1.x - 1;
        Vector3 offset1 = (hover1.NewXY(hover1.x, 3) - transform.localPosition).normalized * ejectForce;
        Vector3 hover2 = transform.localPosition;
        hover2.z = hover2.z < 0 ? hover2.z + 1 : hover2.z - 1;
        Vector3 offset2 = (hover2.NewYZ(3, hover2.z) - transform.localPosition).normalized * ejectForce;
        HealthBallSpawner.Spawn(transform.localPosition, level, dropLifeTime, offset1);
        BigExpBallSpawner.Spawn(transform.localPosition, level, dropLifeTime, offset2);
    }

    // 死亡时抛射红球
    protected void Eject()
    {
        // Twelve points on a radius-1 ring, 30 degrees apart. Index 0 spawns a health ball, index
        // 6 on the opposite side spawns a big exp ball, and the other ten spawn coins, each pushed
        // up and outward.
        for (int i = 0; i < 12; i++)
        {
            Vector3 hover = transform.localPosition.PositionOnArcXZ(1, i * 30);
            Vector3 offset = (hover.NewY(3) - transform.localPosition).normalized * ejectForce;
            if (i == 0)
            {
                HealthBallSpawner.Spawn(hover, level, dropLifeTime, offset);
            }
            else if (i == 6)
            {
                BigExpBallSpawner.Spawn(hover, level, dropLifeTime, offset);
            }
            else
            {
                CoinSpawner.Spawn(hover, Vector3.one * 0.8f, offset);
            }
        }
    }

    public void Revive()
    {
        // DYING is used as a transitional state: Hurt, Heal, KnockBack and CastSkill are refused
        // until OnRevive sets STANDING.
        state = DYING; // 复活状态
        speed = moveSpeed;
        health = maxHealth;
        if (healthBar != null)
        {
            healthBar.InitHealth(health, maxHealth);
        }
        UpdateUI();
        SetUIActive(true);
        roles.gameObject.SetActive(true);
        // 先顺时针转一圈y=2
        iTween.RotateBy(roles.gameObject, iTween.Hash("time", 1, "y", 2, "easetype", iTween.EaseType.easeOutSine));
        // The roles start two units below their rest point, and the tween below raises them by the
        // same two units before calling OnRevive.
        roles.localPosition = roles.localPosition.OffsetY(-2);
        // 再上浮y=2
        iTween.MoveBy(roles.gameObject, iTween.Hash("time", 1, "y", 2f, "easetype", iTween.EaseType.easeOutSine, "oncomplete", "OnRevive", "oncompletetarget", gameObject));
    }

    protected virtual void OnRevive()
    {
        state = STANDING;
        // Restores the type's layer, which KnockBackToDie had replaced with the shared actor
        // layer.
        gameObject.layer = roleLayer;
        roles.localPosition = Vector3.zero;
        roles.localRotation = originRolesRotation;
        coll.enabled = true;
    }

    public void Restart()
    {
        // Resetting level through the setter shrinks the actor back to scale 1 if it had grown.
        level = 0;
        kills = 0;
        score = 0;
        if (expBar != null)
        {
            expBar.InitExp(0);
        }
        Revive();
        // Runs straight after Revive starts, before the one-second rise finishes and before
        // OnRevive.
        OnRestart();
    }

    protected virtual void OnRestart()
    {
    }

    public void SetUIActive(bool value)
    {
        // The health bar's UI field stands in as the test for whether any UI was created.
        if (healthBarUI != null)
        {
            nicknameUI.gameObject.SetActive(value);
            healthBarUI.gameObject.SetActive(value);
            expBarUI.gameObject.SetActive(value);
            levelMarkUI.gameObject.SetActive(value);
            effectStatesUI.gameObject.SetActive(value);
        }
    }

    public void SetLocked(bool value)
    {
        lockMarker.SetActive(value);
    }

    // target为null是CPU，由控制器选择
    public virtual bool CastSkill(Actor target = null)
    {
        // Returns false while dying, dead or stunned. Otherwise the current type's SkillCast
        // decides.
        if (dying || dead || stunned)
        {
            return false;
        }
        return skillCast.Cast(target);
    }

    /// <summary>
    /// Base actors report level 0 for every prop. Subclasses may override.
    /// </summary>
    public virtual int GetPropLevel(Type type)
    {
        return 0;
    }

    public void PickProp(Type type)
    {
        propType = type;
        OnPickProp();
    }

    protected virtual void OnPickProp()
    {
    }

    // 这里谁都可以拾取并扔飞石，由ActorController判断
    public void PickStone()
    {
        // Takes a stone from the pool and parents it under stoneRig with local values kept.
        // OnUpdate then keeps it pinned there.
        stoneProjectile = StoneProjectileSpawner.GetInstance().Create();
        stoneProjectile.transform.SetParent(stoneRig, false);
        stoneProjectile.Reset();
        roleAnimator.SetBool("HandsUp", true);
        roleAnimator.SetBool("Throw", false);
        OnPickStone();
    }

    protected virtual void OnPickStone()
    {
    }

    public void ThrowStone(Actor target)
    {
        // Does nothing without both a target and a held stone.
        if (target != null && stoneProjectile != null)
        {
            throwing = true;
            roleAnimator.SetBool("Throw", true);
            transform.LookAt(target.transform);
            StartCoroutine(ThrowDelayed(target, throwDelay));
        }
    }

    System.Collections.IEnumerator ThrowDelayed(Actor target, float delay)
    {
        // If Die runs during the delay it recycles the stone and clears the reference and the
        // throwing flag, so the release is skipped.
        yield return new WaitForSeconds(delay);
        roleAnimator.SetBool("HandsUp", false);
        if (stoneProjectile != null)
        {
            stoneProjectile.Track(this, target);
            stoneProjectile.transform.SetParent(null);
            stoneProjectile = null;
            throwing = false;
            OnThrowStone();
        }
        roleAnimator.SetBool("Throw", false);
    }

    protected virtual void OnThrowStone()
    {
    }

    // 这个方法由道具发射物在Hit之后调用，因而会有延时，但拾取道具不会清空道具，所以不影响拾几个。
    public bool UseProp(Actor target = null)
    {
        // Buff types attach to this actor at once. Any other prop needs a target and is launched
        // as a projectile carrying the type. True is returned whenever a prop was held, even when
        // a non-buff prop stayed held for lack of a target.
        if (propType != null)
        {
            if (propType.IsSubclassOf(typeof(Buff)))
            {
                AddEffect(propType).host = this;
                propType = null;
            }
            else if (target != null)
            {
                OnUseProp();
                // The projectile starts at this actor's position and carries propType to the
                // target before the field is cleared.
                PropProjectile prop = GameController.GetInstance().CreatePropProjectile(transform.position);
                prop.Track(this, target, propType);
                propType = null;
            }
            return true;  // 不管绑不绑定，即使是发出去了也算使用了道具
        }
        return false;
    }

    protected virtual void OnUseProp()
    {
    }

    /// <summary>
    /// The new component is cast with as, so the result is null when the type is not an Effect.
    /// </summary>
    public Effect AddEffect(Type type)
    {
        return gameObject.AddComponent(type) as Effect;
    }

    /// <summary>
    /// A negative duration, the default, uses the cast particle system's own duration. A positive
    /// one delays onCast through EzTiming, and zero calls it at once. With the default and a
    /// 1.5-second effect, onCast runs 1.5 seconds after the effect starts.
    /// </summary>
    public void CastSpell(Action onCast = null, float duration = -1)
    {
        if (castEffect == null)
        {
            castEffect = GetEffect<ParticleSystem>("Cast");
        }
        castEffect.Play(true);
        if (onCast != null)
        {
            if (duration < 0)
            {
                duration = castEffect.main.duration;
            }
            if (duration > 0)
            {
                EzTiming.CallDelayed(duration, onCast, Segment.Update, null);
            }
            else
            {
                onCast();
            }
        }
    }

    /// <summary>
    /// Switches to the type after the enemy's: enemy 0 gives 1 and enemy 2 gives 0. An invincible
    /// enemy (3) gives 1. SetType ignores the change if this actor is invincible.
    /// </summary>
    public void ChangeType(Actor enemy)
    {
        if (changeEffect == null)
        {
            changeEffect = GetEffect<ParticleSystem>("Change");
        }
        changeEffect.Play(true);
        SetType((enemy.type + 1) % 3);
    }

    // thief在碰撞时执行这个方法偷道具，successRate为基础概率，拥有道具时直接变为必取。
    public void StolenBy(Actor thief, float successRate)
    {
        // A held prop is lost immediately and makes the steal certain. Random.value lies in [0, 1]
        // and the test uses <=, so a rate of 1 always succeeds.
        if (propType != null)
        {
            propType = null;
            successRate = 1;
        }
        if (UnityEngine.Random.value <= successRate)    // 不一定能取到,其它道具直取
        {
            PropBoxProjectile prop = GameController.GetInstance().CreatePropBoxProjectile();
            prop.Track(this, thief);
        }
    }

    public virtual EffectState CreateEffectState(string effectName)
    {
        // Reuses the first inactive state icon if one exists and moves it to the end so it appears
        // last. Otherwise a new one is instantiated. The effect-states UI must exist.
        Transform stateTransform = effectStatesUI.FindFirstInactiveChild();
        if (stateTransform == null)
        {
            stateTransform = Instantiate(GameManager.instance.effectStatePrefab).transform;
            stateTransform.SetParent(effectStatesUI, false);
        }
        else
        {
            stateTransform.gameObject.SetActive(true);
            stateTransform.SetAsLastSibling();
        }
        EffectState state = stateTransform.GetComponent<EffectState>();
        state.Init(effectName);
        return state;
    }

    /// <summary>
    /// Ends the dash, then deactivates every Effect component on the GameObject. Die relies on this
    /// to clear buffs and debuffs alike.
    /// </summary>
    public void CancelAllEffect()
    {
        StopDash();
        foreach (Effect effect in GetComponents<Effect>())
        {
            effect.Deactivate();
        }
    }

    public void CancelAllDebuff()
    {
        // Only Debuff components are deactivated. StartShield uses this so that buffs survive.
        foreach (Debuff debuff in GetComponents<Debuff>())
        {
            debuff.Deactivate();
        }
    }

    /// <summary>
    /// Looks for a child of Effects with this name. If none exists, asks GameManager to instantiate
    /// one by that name and parents it there. Returns null when neither exists.
    /// </summary>
    public Transform GetEffect(string name)
    {
        Transform effectTransform = effects.Find(name);
        if (effectTransform == null)
        {
            GameObject effectObject = GameManager.instance.Instantiate(name);
            if (effectObject != null)
            {
                effectTransform = effectObject.transform;
                effectTransform.SetParent(effects, false);
            }
        }
        return effectTransform;
    }

    public T GetEffect<T>(string name) where T : Component
    {
        Transform effectTransform = GetEffect(name);
        if (effectTransform == null)
        {
            return null;
        }
        return effectTransform.GetComponent<T>();
    }
    #endregion

    #region Actor状态、特效
    /// <summary>
    /// Expects at least four materials, one per type index.
    /// </summary>
    public void SetRendererMaterials(Material[] materials)
    {
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].sharedMaterial = materials[i];
        }
    }

    public void ResetRendererMaterials()
    {
        SetRendererMaterials(normalMaterials);
    }

    public void SetRendererShader(Shader shader)
    {
        // Changes the instanced material of every main skinned renderer, and of only the
        // MeshRenderer sub-renderers. Other renderer kinds keep their shader.
        foreach (SkinnedMeshRenderer r in renderers)
            r.material.shader = shader;
        foreach (Renderer[] rs in subRenderers)
        {
            foreach (Renderer r in rs)
            {
                if (r is MeshRenderer)
                    r.material.shader = shader;
            }
        }
    }

    public void ResetRendererShader()
    {
        SetRendererShader(normalShader);
    }

    public void SetRendererColor(Color color)
    {
        foreach (SkinnedMeshRenderer r in renderers)
            r.material.color = color;
        foreach (Renderer[] rs in subRenderers)
        {
            foreach (Renderer r in rs)
            {
                if (r is MeshRenderer)
                    r.material.color = color;
            }
        }
    }

    public void ResetRendererColor()
    {
        SetRendererColor(GameManager.instance.normalColor);
    }

    /// <summary>
    /// The dash trail takes the role's colour, its mesh and its yaw, converted to radians because
    /// the particle start rotation is set in radians. Setting dashSpeed is what makes OnUpdate
    /// drive the velocity.
    /// </summary>
    public virtual void StartDash(float speed)
    {
        if (dashEffect == null)
        {
            dashEffect = GetEffect<ParticleSystem>("Dash");
            dashEffectRenderer = dashEffect.GetComponent<ParticleSystemRenderer>();
        }
        var main = dashEffect.main;
        main.startColor = new ParticleSystem.MinMaxGradient(roleColor);
        main.startRotationY = new ParticleSystem.MinMaxCurve(role.eulerAngles.y * Mathf.Deg2Rad);
        dashEffectRenderer.mesh = dashMesh;
        dashEffect.Play();
        dashSpeed = speed;
    }

    public virtual void StopDash(float delay = 0)
    {
        // Movement stops at once. Only the trail may linger for delay seconds.
        dashSpeed = 0;
        if (delay > 0)
        {
            Invoke("StopDashEffect", delay);
        }
        else
        {
            StopDashEffect();
        }
    }

    void StopDashEffect()
    {
        if (dashEffect != null)
        {
            dashEffect.Stop();
        }
    }

    /// <summary>
    /// stunned is true when the State child under the stun effect is active. StopStun only
    /// deactivates it and leaves the particles to finish on their own.
    /// </summary>
    public virtual void StartStun()
    {
        if (stunEffect == null)
        {
            stunEffect = GetEffect<ParticleSystem>("Stun");
            stunState = stunEffect.transform.Find("State");
        }
        stunEffect.Play();
        if (stunState != null)
        {
            stunState.gameObject.SetActive(true);
        }
    }

    public virtual void StopStun()
    {
        if (stunState != null)
        {
            stunState.gameObject.SetActive(false);
        }
    }

    public virtual void StartHealing()
    {
        if (healingEffect == null)
        {
            healingEffect = GetEffect<ParticleSystem>("Healing");
        }
        healingEffect.Play(true);
    }

    public virtual void StartPoison()
    {
        SetRendererColor(GameManager.instance.poisonColor);
        if (poisonEffect == null)
        {
            poisonEffect = GetEffect<ParticleSystem>("Poison");
        }
        poisonEffect.Play(true);
    }

    public virtual void StopPoison()
    {
        ResetRendererColor();
        if (poisonEffect != null)
        {
            poisonEffect.Stop(true);
        }
    }

    public virtual void StopHealing()
    {
        if (healingEffect != null)
        {
            healingEffect.Stop(true);
        }
    }

    /// <summary>
    /// Speed changes are multiplicative, so every Stop must use the same multiple as its Start: 5 *
    /// 1.5 = 7.5 and 7.5 / 1.5 = 5. Overlapping changes compose, so a speed-up of 1.5 and a
    /// slow-down of 0.5 together give 3.75.
    /// </summary>
    public virtual void StartSpeedUp(float multiple)
    {
        speed *= multiple;
        if (speedUpEffect == null)
        {
            speedUpEffect = GetEffect<ParticleSystem>("SpeedUp");
        }
        speedUpEffect.Play(true);
    }

    public virtual void StopSpeedUp(float multiple)
    {
        speed /= multiple;
        if (speedUpEffect != null)
        {
            speedUpEffect.Stop(true);
        }
    }

    public virtual void StartSlowDown(float multiple)
    {
        speed *= multiple;
        if (slowDownEffect == null)
        {
            slowDownEffect = GetEffect<ParticleSystem>("SlowDown");
        }
        slowDownEffect.Play(true);
    }

    public virtual void StopSlowDown(float multiple)
    {
        speed /= multiple;
        if (slowDownEffect != null)
        {
            slowDownEffect.Stop(true);
        }
    }

    /// <summary>
    /// A shield removes debuffs, blocks Hurt through the shielding check, and moves the actor to
    /// the shared actor layer until StopShield restores the type's layer.
    /// </summary>
    public virtual void StartShield()
    {
        CancelAllDebuff();
        if (shieldEffect == null)
        {
            shieldEffect = GetEffect<ParticleSystem>("Shield");
        }
        shieldEffect.Play(true);
        gameObject.layer = GameManager.instance.actorLayer;
    }

    public virtual void StopShield()
    {
        gameObject.layer = roleLayer;
        if (shieldEffect != null)
        {
            shieldEffect.Stop(true);
        }
    }

    public virtual void StartConfuse()
    {
        if (confuseEffect == null)
        {
            confuseEffect = GetEffect<ParticleSystem>("Confuse");
        }
        confuseEffect.Play(true);
    }

    public virtual void StopConfuse()
    {
        if (confuseEffect != null)
        {
            confuseEffect.Stop(true);
        }
    }

    // Sneak使用
    public virtual void StartSneak()
    {
        // Uses the shared actor layer while sneaking. StopSneak restores the current type's layer.
        sneaking = true;
        gameObject.layer = GameManager.instance.actorLayer;
    }

    public virtual void StopSneak()
    {
        sneaking = false;
        gameObject.layer = roleLayer;
    }

    public virtual void StartInvert()
    {
        inverting = true;
    }

    public virtual void StopInvert()
    {
        inverting = false;
    }
    #endregion
}
