/*
 * Drives the player character in a side-on 2D scene. Each frame, Update clamps the x position to a
 * window around the camera and raycasts for ground to pick an animator status and the active
 * AttackPos list. It then reads the X and Z keys. Stick input arrives through JoytickMove and
 * EndMove, which set the aim flags, _angle and AttackPosIndex that Attack and CreateBullet1 later
 * read to place and aim bullets. Timed coroutines clear the jump, attack, shot-pause and flashing
 * states, and the public ani field is pushed to the Animator every frame. Trigger contacts handle
 * pickups, hits, camera moves and level end, while Xulymang, HoiSinh and DoimauGameObj run the
 * hit, respawn and flashing sequence around IGameController.Instance.Mang.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class IPlayerController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the instance that woke last; HoiSinh reads GroundMask through it.
    /// </summary>
    public static IPlayerController Instance;
    [SerializeField]
    public float _moveSpeed = 1f;
    public float _jump = 9f;
    public List<GameObject> Bullets;
    public int AttackPosIndexList = 1;
    public List<Transform> AttackPos1; 
    public List<Transform> AttackPos2; 
    public List<Transform> AttackPos3;
    public List<Transform> AttackPos4;
    /// <summary>
    /// Refers to one of AttackPos1 to AttackPos4, chosen by the ground check in Update or set to
    /// AttackPos1 on enable; AttackPosIndex picks the spawn point inside it, and aiming sets
    /// indexes from 0 to 5, so a list in use needs an entry at every index the current aim can
    /// reach.
    /// </summary>
    public List<Transform> AttackPos; 
    public int AttackPosIndex = 1;
    public SpriteRenderer PlayerRender;
    
    private bool _isFacingRight = true;

    /// <summary>
    /// Shown on enable and respawn and hidden by Xulymang when status is 1; JumpDown turns off its
    /// CircleCollider2D for 0.1 s.
    /// </summary>
    public GameObject boxdung;

    public SpriteRenderer BackGround2;
    public Transform postBoss2;
    public int MaxMang;
    /// <summary>
    /// ShowMang shows as many of its children as the Mang count, so it needs at least that many
    /// children.
    /// </summary>
    public Transform MangPlayer;
    /// <summary>
    /// True from a hit in Xulymang until HoiSinh finishes; while set it blocks stick input,
    /// jumping, attacks and further hits.
    /// </summary>
    public bool checkdie;
    /// <summary>
    /// True while DoimauGameObj runs; enemy contacts are ignored during that time, but boxdie
    /// contacts are not.
    /// </summary>
    public bool _baove;
    public LayerMask GroundMask;
    public LayerMask GroundMap2;
    private Rigidbody2D _rigid;
    private Animator _ani;
    public int ani;
    private RaycastHit2D _hit;
    private Collider _hitCollider;
    private int _attackDirect;
    private float _angle;
    /// <summary>
    /// Index into Bullets and into the sound switch in Attack; pickups set it to 1 to 4 and HoiSinh
    /// resets it to 0, and the value 1 makes Attack use the repeating Giuban fire.
    /// </summary>
    public int _bulletIndex;
    private bool _isMovingDown;
    private bool _attack;
    private bool _isMoving;
    public bool _isJumping;
    private bool _isCheoUp;
    private bool _isCheoDown;
    private bool _isUp;
    public bool _isDown;
    /// <summary>
    /// Set when moving down with neither ground ray hitting; it keeps JoytickMove from starting the
    /// down-aim animation in mid-air.
    /// </summary>
    private bool falling;
    /// <summary>
    /// Half the visible width in world units (aspect times orthographic size), computed once in
    /// Awake.
    /// </summary>
    private float _camW;
    /// <summary>
    /// Left and right x limits, recomputed in every Update before the clamp.
    /// </summary>
    private float posGiu_x1;
    private float posGiu_x2;
    /// <summary>
    /// Size of the BackGround2 sprite bounds, read in Start and used as the clamp width on levels 2
    /// and 4.
    /// </summary>
    private Vector2 sizemap2;
    private SpriteRenderer sprite;
    private bool _isJoyMoving;
    /// <summary>
    /// True only during the 0.1 s that JumpDown runs.
    /// </summary>
    private bool jump_down;
    /// <summary>
    /// Loop flag for Giuban; cleared by releasing Z, by AttackUp and by OnDisable.
    /// </summary>
    [SerializeField] private bool _giuban;
    /// <summary>
    /// banlientuc blocks Attack for 0.2 s after each third shot counted in count, unless AnItemR is
    /// set.
    /// </summary>
    private bool banlientuc;
    private int count;
    /// <summary>
    /// Set by a trigger tagged r and cleared on respawn; while true, Attack skips the shot counter
    /// and its pause.
    /// </summary>
    public bool AnItemR;
    /// <summary>
    /// Caches the camera half-width and the components that OnEnable and Update use.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        _camW = Camera.main.aspect* Camera.main.orthographicSize;
        sprite = GetComponent<SpriteRenderer>();
        _rigid = GetComponent<Rigidbody2D>();
        _ani = GetComponent<Animator>();
    }

    /// <summary>
    /// Resets jump, velocity, death and aim state each time the object is enabled, refreshes the
    /// Mang display and starts the flashing, so the player always begins with a protected period.
    /// </summary>
    private void OnEnable()
    {
        _isJumping = false;
        boxdung.SetActive(true);
        _rigid.velocity = Vector2.zero;
        ani = 0;
        checkdie = false;
        AttackPos = AttackPos1;
        AttackPosIndex = 0;
        _angle = 0;
        banlientuc = false;
        ShowMang();
        // Started by name so that the later StopCoroutine(nameof(DoimauGameObj)) calls can cancel
        // it before restarting.
        StartCoroutine(nameof(DoimauGameObj));
    }

    /// <summary>
    /// Hides every child, then shows the first Mang children: with Mang 3, children 0 to 2 are
    /// shown, and with Mang above 6 all of them stay hidden.
    /// </summary>
    public void ShowMang()
    {
        for (int i = 0; i < MangPlayer.childCount; i++)
        {
            MangPlayer.GetChild(i).gameObject.SetActive(false);
        }
        if (IGameController.Instance.Mang <= 6)
        {
            for(int i = 0; i < IGameController.Instance.Mang; i++)
            {
                MangPlayer.GetChild(i).gameObject.SetActive(true);
            }
        }
        
    }

    void Start()
    {
        checkdie = false;
        _baove = false;
        // Sprite bounds are in the sprite's own units and do not include the renderer transform's
        // scale.
        sizemap2 = BackGround2.sprite.bounds.size;
    }

    // Update is called once per frame
    void Update()
    {
        // On levels 2 and 4 the window is the BackGround2 width centred on the camera: 0.3 wider
        // on each side while _manboss_bool is true, 0.8 narrower otherwise. With camera x 10 and
        // width 8 that gives 5.7 to 14.3, or 6.8 to 13.2.
        if (IGameController.Instance.level == 2||IGameController.Instance.level == 4)
        {
            if (IGameController.Instance._manboss_bool)
            {
                posGiu_x1 = Camera.main.transform.position.x - sizemap2.x / 2 -0.3f;
                posGiu_x2 = Camera.main.transform.position.x + sizemap2.x / 2+0.3f;
            }
            else
            {
                posGiu_x1 = Camera.main.transform.position.x - sizemap2.x / 2 + 0.8f;
                posGiu_x2 = Camera.main.transform.position.x + sizemap2.x / 2 - 0.8f;
            }

            
        }
        else
        {
            // Other levels keep the player 0.5 inside the view edges; with aspect 1.78 and size 5,
            // _camW is 8.9, so camera x 10 gives 1.6 to 18.4.
            posGiu_x1 = Camera.main.transform.position.x - _camW + 0.5f;
            posGiu_x2 = Camera.main.transform.position.x + _camW - 0.5f;
        }
        
        // Only x is clamped; y and z are kept.
        if (transform.position.x < posGiu_x1)
        {
            transform.position = new Vector3(posGiu_x1, transform.position.y, transform.position.z);
        }
        else if (transform.position.x > posGiu_x2)
        {
            transform.position = new Vector3(posGiu_x2, transform.position.y, transform.position.z);
        }
        _ani.SetInteger("ani",ani);
        // Two rays, each 0.1 long, start 0.17 left and right of the pivot, so the player still
        // counts as grounded with one edge over a gap. The left ray wins when both hit, and _hit
        // is kept for Jump.
        _hit = Physics2D.Raycast(transform.position-new Vector3(0.17f,0), Vector2.down, 0.1f, GroundMask);
        if (_hit.collider == null)
        {
            _hit = Physics2D.Raycast(transform.position+new Vector3(0.17f,0), Vector2.down, 0.1f, GroundMask);
        }

        // When neither ray hits, status and AttackPos keep the values from the last grounded
        // frame.
        if (_hit.collider != null)
        {
            // Levels 2 and 4 ignore the ground tag: status is 2 and the list depends only on
            // _manboss_bool.
            if (IGameController.Instance.level == 2 ||IGameController.Instance.level == 4
                   )
            {
                if(IGameController.Instance._manboss_bool)
                {
                    _ani.SetFloat("boss",1);
                    AttackPos = AttackPos3;
                }
                else
                {
                    _ani.SetFloat("boss", 0);
                    AttackPos = AttackPos4;
                }
                _ani.SetFloat("status", 2);
            }
            else if (_hit.collider.tag.Equals("Land") || _hit.collider.tag.Equals("LandBottom") || _hit.collider.tag.Equals("beda"))
            {
                // Parenting to a beda object makes the player follow that object's transform;
                // touching Land or LandBottom detaches it again.
                if (_hit.collider.tag.Equals("beda"))
                {
                    transform.SetParent(_hit.transform);
                }
                else transform.SetParent(null);
                _ani.SetFloat("status", 0);
                AttackPos = AttackPos1;
            }
            else
            {
                // Any other tag on GroundMask gives status 1, which Attack, Giuban and Xulymang
                // check.
                _ani.SetFloat("status", 1);
                AttackPos = AttackPos2;
            }
        }

        if (_rigid.velocity.y<0&&_hit.collider==null)
        {
            falling = true;
        }
        else falling = false;
        // Keys are read after the ground check, so a key-driven Jump uses this frame's _hit.
        InputKey();
    }

    /// <summary>
    /// X jumps; Z fires once on press, and releasing Z ends the repeating fire loop in Giuban.
    /// </summary>
    void InputKey()
    {
        if (Input.GetKeyDown(KeyCode.X))
        {
            Jump();
        }

        if (Input.GetKeyDown(KeyCode.Z))
        {
            Attack();
        }
        else if (Input.GetKeyUp(KeyCode.Z))
        {
            _giuban = false;
        }
    }

    /// <summary>
    /// EndJoy first clears every aim flag; then the stick angle in degrees picks one of eight
    /// sectors, which sets one flag plus _angle, AttackPosIndex and ani, and moves the player for
    /// the side and diagonal sectors. Example: angle 30 falls in 22.5 to 67.5, so _isCheoUp is set,
    /// _angle becomes 40, the index becomes 1 and the player moves right.
    /// </summary>
    public void JoytickMove(JoytickControl move)
    {
        // No movement or aiming while dead.
        if (checkdie) return;
        EndJoy();
        float angle = move.GetAngle();
        // Right sector: AttackPosIndex is 3 while _manboss_bool is true, else 0.
        if (angle >= -22.5f && angle < 22.5f)
        {
            _isMoving = true;
            if (_isFacingRight)
                _angle = 0;
            else _angle = 180;
            if (IGameController.Instance._manboss_bool == false)
            {
                AttackPosIndex = 0;
            }
            else
            {
                AttackPosIndex = 3;
            }
            // The walk animation is not set mid-jump or while _attack is still true after a shot,
            // so those animations are not cut off.
            if (!_isJumping && !_attack) ani = (int) AniState.MOVE;
            MoveRight();
        }
        else if (angle >= 22.5f && angle < 67.5f)
        {
            _isCheoUp = true;
            _angle = 40;
            AttackPosIndex = 1;
            if (!_isJumping) ani = (int) AniState.DUNGCHEOTREN;
           
            MoveRight();
        }
        else if (angle >= 67.5f && angle < 112.5f)
        {
            // Straight up has no horizontal movement.
            _isUp = true;
            _angle = 90;
            if (!_isJumping && !_attack)
                ani = (int)AniState.BANTREN;
            AttackPosIndex = 2;
        }
        else if (angle >= 112.5f && angle < 157.5f)
        {
            _isCheoUp = true;
            _angle = 145;
            AttackPosIndex = 1;
            if (!_isJumping) ani = (int) AniState.DUNGCHEOTREN;
            
            MoveLeft();
        }
        else if(angle >= -65.5f && angle < -22.5f)
        {
            _isCheoDown = true;
            _angle = -40;
            AttackPosIndex = 3;
            if (!_isJumping) ani = (int) AniState.DUNGCHEODOWN;
           
            MoveRight();
        }
        else if(angle >= -112.5f && angle < -65.5)
        {
            // Straight down fires at -90 from index 5 in the air, and level along the facing from
            // index 4 on the ground. The down animation waits until the player is grounded and not
            // in JumpDown, and _isDown also makes Jump drop down instead of jumping.
            _isDown = true;
            if (_isJumping)
            {
                _angle = -90;
                AttackPosIndex = 5;
            }
            else
            {
                if (_isFacingRight)
                    _angle = 0;
                else _angle = 180;
                AttackPosIndex = 4;
            }
            if (!_isJumping && !falling && !jump_down)
            {
                ani = (int) AniState.BANDUOI;
            }
            
        }
        else if (angle >= -157.5f && angle < -112.5f)
        {
            _isCheoDown = true;
            _angle = -145;
            AttackPosIndex = 3;
            if (!_isJumping) ani = (int) AniState.DUNGCHEODOWN;
            
            MoveLeft();
        }
        else
        {
            // Remaining angles, 157.5 and above or below -157.5, move left with _angle -180.
            _isMoving = true;
            _angle = -180;
            if (IGameController.Instance._manboss_bool == false)
            {
                AttackPosIndex = 0;
            }
            else
            {
                AttackPosIndex = 3;
            }
            if (!_isJumping && !_attack) ani = (int) AniState.MOVE;
            MoveLeft();
        }
    }

    /// <summary>
    /// Sets _isJoyMoving so the next EndMove call takes effect; EndMove without a prior stick input
    /// does nothing.
    /// </summary>
    void EndJoy()
    {
        _isMoving = false;
        _isCheoDown = false;
        _isCheoUp = false;
        _isUp = false;
        _isDown = false;
        _isJoyMoving = true;
    }

    /// <summary>
    /// Runs when the stick is released. The _isJoyMoving guard makes repeated calls, and calls from
    /// OnDisable or PlayerReSet without stick input, do nothing. Otherwise it clears the aim flags,
    /// returns to idle unless jumping or dead, and aims level along the facing from index 0.
    /// </summary>
    public void EndMove()
    {
        if (_isJoyMoving == false) return;
        _isJoyMoving = false;
        _isMoving = false;
        _isCheoDown = false;
        _isCheoUp = false;
        _isUp = false;
        _isDown = false;
        if (!_isJumping&&!checkdie )
        {
            ani = (int) AniState.IDLE;

        }

        if (_isFacingRight)
            _angle = 0;
        else _angle = 180;
        AttackPosIndex = 0;
    }
    /// <summary>
    /// Turns off the CircleCollider2D on boxdung for 0.1 s, with jump_down set meanwhile, then
    /// restores it and the idle animation.
    /// </summary>
    IEnumerator JumpDown()
    {
        boxdung.GetComponent<CircleCollider2D>().enabled = false;
        jump_down = true;
        ani = (int) AniState.IDLE;
        yield return new WaitForSeconds(0.1f);
        jump_down = false;
        ani = (int) AniState.IDLE;
        boxdung.GetComponent<CircleCollider2D>().enabled = true;
    }

    /// <summary>
    /// Flips the sprite only when facing changes, then moves the transform directly rather than the
    /// Rigidbody2D, at _moveSpeed units per second; at speed 1 and 60 fps that is about 0.0167 per
    /// frame.
    /// </summary>
    public void MoveLeft()
    {
        if (_isFacingRight)
        {
            PlayerRender.flipX = true;
            _isFacingRight = false;
        }
        transform.position += Vector3.left * Time.deltaTime * _moveSpeed;
    }

    public void MoveRight()
    {
        if (_isFacingRight == false)
        {
            PlayerRender.flipX = false;
            _isFacingRight = true;
        }

        transform.position += Vector3.right * Time.deltaTime * _moveSpeed;
    }

    /// <summary>
    /// Needs ground under this frame's rays and no Water tag on it. With _isDown held, it drops
    /// down instead, but only if ground, water or land-bottom lies within 20 units below a point
    /// 0.5 under the player.
    /// </summary>
    public void Jump()
    {
        if (checkdie) return;
        if (_hit.collider == null||_hit.collider.tag.Equals("Water"))
        {
            return;
        }
        if (_isDown)
        {
            var arrHit = Physics2D.RaycastAll(
                transform.position+Vector3.down*0.5f,
                Vector2.down, 20f, GroundMask
            );
            // Each matching hit starts its own JumpDown; all start in this frame and finish
            // together 0.1 s later.
            foreach (var hit in arrHit)
            {
                if (hit)
                {
                    if (hit.collider.tag.Equals("LandBottom")||hit.collider.tag.Equals("Water") || hit.collider.tag.Equals("Land"))
                    {
                        StartCoroutine(JumpDown());
                    }
                }
            }
        }
        else
        {
            // _isJumping is timed: boolJump clears it 0.8 s later whether or not the player has
            // landed, and restarting it by name keeps only the newest timer.
            _isJumping = true;
            if (IGameController.Instance.level == 2 || IGameController.Instance.level == 4)
            {
                AttackPosIndex=5;
            }
            // Only the vertical speed is replaced; horizontal velocity is kept.
            _rigid.velocity= new Vector2(_rigid.velocity.x,_jump);
            ani = (int) AniState.NHAY;
            StopCoroutine(nameof(boolJump));
            StartCoroutine(nameof(boolJump));
        }
    }
    IEnumerator boolJump()
    {
        yield return new WaitForSeconds(0.8f);
        AttackPosIndex = 0;
        if (!checkdie) ani = (int) AniState.IDLE;
        _isJumping = false;
    }
    /// <summary>
    /// Fires one shot, or starts the repeating fire for _bulletIndex 1, after several checks: not
    /// in a shot pause, not dead, not aiming up on levels 2 and 4 while _manboss_bool is false, and
    /// not aiming down or down-diagonal while status is 1.
    /// </summary>
    public void Attack()
    {
        if (banlientuc) return;
        if (checkdie) return;
        if (IGameController.Instance.level == 2 || IGameController.Instance.level == 4)
        {
            if (IGameController.Instance._manboss_bool == false && _isUp) return;
        }
        if (_ani.GetFloat("status") == 1&&(_isDown||_isCheoDown))
        {
            return;
        }

        // Each weapon index plays its own sound; indexes 1 and 3 share one, and other values play
        // none.
        switch (_bulletIndex)
        {
            case 0:
            {
                SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.SoundDanP, 1f);

                break;
            }
            case 1:
            {
                SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.DanF, 1f);

                break;
            }
            case 2:
            {
                SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.DanL, 1f);

                break;
            }
            case 3:
            {
                SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.DanF, 1f);

                break;
            }
            case 4:
            {
                SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.DanS, 1f);

                break;
            }
        }
        
        
        // _attack stays true until BoolAttack finishes, which keeps JoytickMove from replacing the
        // firing animation.
        _attack = true;
        // Airborne shots keep the jump animation; the check order gives moving priority over the
        // diagonals, then up, then down.
        if (!_isJumping)
        {
            if (_isMoving)
            {
                ani = (int) AniState.MOVEBAN;
            }
            else if (_isCheoUp)
            {
                ani = (int) AniState.DUNGCHEOTREN;
            }
            else if (_isCheoDown)
            {
                ani = (int) AniState.DUNGCHEODOWN;
            }
            else if (_isUp)
            {
                ani = (int) AniState.BANTRENBAN;
            }
            else if(_isDown)
            {
                ani = (int) AniState.BANNGUOCDAN;
            }
            else ani = (int) AniState.BAN;
        }
        

        // Index 1 fires through Giuban instead, whose first bullet comes 0.25 s after the press.
        if (_bulletIndex==1)
        {
            StopCoroutine(nameof(Giuban));
            StartCoroutine(nameof(Giuban));
        }

        else
        {
            if (_isFacingRight)
            {
                CreateBullet1(AttackPos[AttackPosIndex].position);
                
                
            }
            else
            {
                // Facing left mirrors the spawn point across its parent by subtracting twice the
                // local x: a point at x 5 with local x 0.8 starts the bullet at 3.4, raised by
                // 0.1. The mirror is exact when the parent has unit scale and no rotation.
                CreateBullet1(new Vector3(AttackPos[AttackPosIndex].position.x-2*AttackPos[AttackPosIndex].localPosition.x,AttackPos[AttackPosIndex].position.y+0.1f));
            }
            // Restarting by name resets the 0.3 s idle timer, so rapid shots hold the firing pose.
            StopCoroutine(nameof(BoolAttack));
            StartCoroutine(nameof(BoolAttack));
        }
        // Without AnItemR, each third shot starts a 0.2 s pause: count goes 0, 1, 2, then the
        // third call fires, resets count to 0 and sets banlientuc until Banlientiep clears it.
        if (AnItemR == false)
        {
            if (count < 2)
            {
                count += 1;
            }
            else
            {
                banlientuc = true;
                count = 0;
                StartCoroutine(Banlientiep());
            }

        }
        else banlientuc = false;
    }

    /// <summary>
    /// Fires every 0.25 s while _giuban stays true and refreshes the firing animation each round.
    /// It stops on Z release, AttackUp, death, a weapon change, or aiming down while status is 1.
    /// </summary>
    IEnumerator Giuban()
    {
        _giuban = true;
        while (_giuban)
        {
            if ((_ani.GetFloat("status") == 1) && (_isDown || _isCheoDown)||(checkdie)||_bulletIndex!=1)
            {
                break;
            }
            
            if (!_isJumping)
            {
                if (_isMoving)
                {
                    ani = (int) AniState.MOVEBAN;
                }
                else if (_isCheoUp)
                {
                    ani = (int) AniState.DUNGCHEOTREN;
                }
                else if (_isCheoDown)
                {
                    ani = (int) AniState.DUNGCHEODOWN;
                }
                else if (_isUp)
                {
                    ani = (int) AniState.BANTRENBAN;
                }
                else if(_isDown)
                {
                    ani = (int) AniState.BANNGUOCDAN;
                }
                else ani = (int) AniState.BAN;
            }

            yield return new WaitForSeconds(0.25f);

            if (_isFacingRight)
            {
                CreateBullet1(AttackPos[AttackPosIndex].position);
                
            }
            else
            {
                CreateBullet1(new Vector3(AttackPos[AttackPosIndex].position.x-2*AttackPos[AttackPosIndex].localPosition.x,AttackPos[AttackPosIndex].position.y+0.1f));
            }
            StopCoroutine(nameof(BoolAttack));
            StartCoroutine(nameof(BoolAttack));

        }
    }
    /// <summary>
    /// Stops the repeating fire at once, so a bullet still waiting in Giuban is not fired.
    /// </summary>
    public void AttackUp()
    {
        StopCoroutine(nameof(Giuban));
        _giuban = false;
    }
    IEnumerator Banlientiep()
    {
        yield return new WaitForSeconds(0.2f);
        banlientuc = false;
    }

    /// <summary>
    /// 0.3 s after the last shot, returns to idle unless jumping, dead or aiming down, and lets
    /// JoytickMove set the walk animation again.
    /// </summary>
    IEnumerator BoolAttack()
    {
        yield return new WaitForSeconds(0.3f);
        if (!_isJumping&&!checkdie&&!_isDown)
        {
            ani = (int) AniState.IDLE;
        }
        
        _attack = false;
    }
    /// <summary>
    /// Spawns a bullet from Bullets[_bulletIndex] at startPos. On levels 2 and 4 with
    /// _manboss_bool, the aim comes from the flags; on those levels without it, the angle is
    /// computed from the player's x; elsewhere the stick's _angle is used.
    /// </summary>
    public void CreateBullet1(Vector3 startPos)
    {
        
        if (IGameController.Instance.level==2||IGameController.Instance.level==4)
        {
            if (IGameController.Instance._manboss_bool)
            {
                if (_isCheoUp)
                {
                    // These index changes only affect later shots, because the caller has already
                    // read startPos.
                    AttackPosIndex = 1;
                    if (_isFacingRight)
                        _angle = 50;
                    else _angle = 130;
                }
                else if (_isMoving||_isCheoDown)
                {
                    AttackPosIndex = 3;
                    if (_isFacingRight)
                        _angle = 0;
                    else _angle = 180;
                }
                else
                {
                    AttackPosIndex = 2;
                    _angle = 90;
                }

                
                Bullets[_bulletIndex].Spawn().GetComponent<BulletMove>().InitBullet(startPos, _angle);
            }
            else
            {
                // Atan2 of 2.27 over the x distance to x 0, in degrees: a player at x 2.27 gets
                // 135, at x 0 gets 90, and at x -2.27 gets 45.
                _angle = Mathf.Atan2(2.27f ,0- transform.position.x) *Mathf.Rad2Deg;
                Bullets[_bulletIndex].Spawn().GetComponent<BulletMove>().InitMap2(startPos,_angle);
            }
            
        }
        else Bullets[_bulletIndex].Spawn().GetComponent<BulletMove>().InitBullet(startPos, _angle);
    }

    /// <summary>
    /// All contacts are ignored once checkwin is set. Pickup tags set the weapon index or AnItemR
    /// and pass the collider to Recycle, while tag b restarts the flashing protection.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (IGameController.Instance.checkwin) return;
        if (other.tag == "s")
        {
            _bulletIndex = 4;
            other.Recycle();
            SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.Nhatdan, 1f);

        }

        else if (other.tag == "l")
        {
            
            _bulletIndex = 2;
            other.Recycle();
            SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.Nhatdan, 1f);

        }

        else if (other.tag == "b")
        {
            StopCoroutine(nameof(DoimauGameObj));
            StartCoroutine(nameof(DoimauGameObj));
            other.Recycle();
            SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.Nhatdan, 1f);

        }
        else if (other.tag == "m")
        {
            SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.Nhatdan, 1f);

            _bulletIndex = 1;
            other.Recycle();
        }
        else if (other.tag == "f")
        {
            SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.Nhatdan, 1f);

            _bulletIndex = 3;
            other.Recycle();
        }
        else if (other.tag == "r")
        {
            SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.Nhatdan, 1f);

            AnItemR = true;
            other.Recycle();
        }else if (other.tag=="endspawn")
        {
            // Clearing this static flag makes every ISpawnEnemy2 switch itself off on its next
            // Update.
            ISpawnEnemy2._spawnenemy = false;
            other.gameObject.SetActive(false);
        }

        if (other.tag == "enemy")
        {
            // On levels 2 and 4, enemies cannot hit the player while aiming down or while
            // _isJumping is true.
            if (IGameController.Instance.level == 2||IGameController.Instance.level == 4)
            {
                if (_isDown || _isJumping)
                {
                    return;
                }
            }
            
            if (_baove) return;
            Xulymang();
        }else if (other.tag == "boxdie")
        {
            // A boxdie contact calls Xulymang even while _baove is true.
            Xulymang();
        }
        // Boss entry triggers switch themselves off and tween the camera to a CameraEndMove point:
        // index 1 on y over 1 s for inboss3, and indexes 0, 2, 3, 4 and 5 on x over 2 s for the
        // others.
        if (other.tag=="inboss3")
        {
            IGameController.Instance.botDie.SetActive(false);
            other.gameObject.SetActive(false);
            IGameController.Instance.CameraObj.transform.DOMoveY(CameraMove.Ins.CameraEndMove[1].position.y, 1f);
            // The spawn waits 2 s, so it comes after the 1 s camera move has finished.
            StartCoroutine(SinhBossState3());
        }
        else if (other.tag=="inboss1")
        {
            other.gameObject.SetActive(false);
            IGameController.Instance.CameraObj.transform.DOMoveX(CameraMove.Ins.CameraEndMove[0].position.x, 2f);
        }
        else if (other.tag=="inboss5")
        {
            other.gameObject.SetActive(false);
            IGameController.Instance.CameraObj.transform.DOMoveX(CameraMove.Ins.CameraEndMove[2].position.x, 2f);
            StartCoroutine(SinhBossState5());
            
        }else if (other.tag=="inboss6")
        {
            other.gameObject.SetActive(false);
            IGameController.Instance.CameraObj.transform.DOMoveX(CameraMove.Ins.CameraEndMove[3].position.x, 2f);
        }
        else if (other.tag=="inboss7")
        {
            other.gameObject.SetActive(false);
            IGameController.Instance.CameraObj.transform.DOMoveX(CameraMove.Ins.CameraEndMove[4].position.x, 2f);
        }else if (other.tag=="inboss8")
        {
            other.gameObject.SetActive(false);
            IGameController.Instance.CameraObj.transform.DOMoveX(CameraMove.Ins.CameraEndMove[5].position.x, 2f);
        }


        if (other.tag=="nextmap")
        {
            IGameController.Instance.CheckWin();
        }
    }

    IEnumerator SinhBossState3()
    {
        yield return new WaitForSeconds(2f);
        IGameController.Instance.BossState3.Spawn(new Vector3(0,68.71f,0));
    }
    /// <summary>
    /// Spawns only on level 5, though an inboss5 trigger on any level moves the camera.
    /// </summary>
    IEnumerator SinhBossState5()
    {
        yield return new WaitForSeconds(2f);
        if (IGameController.Instance.level == 5)
        {
            IGameController.Instance.BossState5.Spawn(new Vector3(138.58f,2.19f,0));
        }
    }

    /// <summary>
    /// Handles one hit; the checkdie guard makes further hits do nothing until respawn. It lowers
    /// Mang, refreshes the display, plays the death animation with an upward push of 8, then calls
    /// CheckLose at Mang 0 or below, or starts HoiSinh otherwise. With Mang 2, a hit leaves 1 and
    /// respawns; with Mang 1, it leaves 0 and CheckLose runs.
    /// </summary>
    public void Xulymang()
    {
        if (checkdie) return;
        SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.Chet, 1f);

        IGameController.Instance.Mang -= 1;
        IGameController.Instance.checklose = true;
        ShowMang();
        ani = (int) AniState.CHET;
        // On status 1 ground, boxdung is hidden until HoiSinh shows it again.
        if (_ani.GetFloat("status") == 1)
        {
            boxdung.SetActive(false);
        }
        checkdie = true;
        _rigid.velocity = new Vector2(0,8);
        if (IGameController.Instance.Mang <= 0)
        {
            IGameController.Instance.CheckLose();
        }
        else
        {
            StopCoroutine(nameof(HoiSinh));
            StartCoroutine(nameof(HoiSinh));
        }
        
    }

    /// <summary>
    /// After 3 s, resets the weapon, AnItemR and velocity and moves the player into view, then
    /// clears checkdie and starts the flashing, so the respawn begins protected.
    /// </summary>
    IEnumerator HoiSinh()
    {
        
        yield return new WaitForSeconds(3);
        IGameController.Instance.checklose = false;
        _bulletIndex = 0;
        AnItemR = false;
        _rigid.velocity = Vector2.zero;
        boxdung.SetActive(true);
        
        if (IGameController.Instance.level==2||IGameController.Instance.level == 4)
        {
            // Levels 2 and 4: the camera centre raised by aspect times orthographic size.
            transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y,transform.position.z)+Vector3.up*Camera.main.aspect* Camera.main.orthographicSize;
        }
        else
        {
            // Other levels: start 1 above the camera centre, then cast a box upward over 10 units
            // from 0.3 below the bottom view edge to find ground.
            transform.position = new Vector3(Camera.main.transform.position.x,
                Camera.main.transform.position.y + 1, transform.position.z);
            RaycastHit2D hitHoiSinh;
            // Levels 1 and 5 to 8 use a 4 by 1 box shifted 2 to the left; the rest use a 5 by 1
            // box under the centre.
            if (IGameController.Instance.level == 1|| IGameController.Instance.level == 5 || IGameController.Instance.level == 6|| IGameController.Instance.level == 7|| IGameController.Instance.level==8)
            {
                hitHoiSinh = Physics2D.BoxCast(transform.position-new Vector3(2f,Camera.main.orthographicSize+0.3f), 
                    new Vector2(4,1),0, 
                    Vector2.up,10f, Instance.GroundMask);

            }
            else
            {
                hitHoiSinh = Physics2D.BoxCast(transform.position-new Vector3(0,Camera.main.orthographicSize+0.3f), 
                new Vector2(5,1),0, 
                Vector2.up,10f, Instance.GroundMask);
            }        

            // On a hit, levels 1 and 5 to 8 place the player 6 above the contact point and the
            // others 0.5 above; with no hit, the player stays 1 above the camera centre. The
            // two-value Vector3 here sets z to 0.
            if (hitHoiSinh.collider != null)
            {
                if (IGameController.Instance.level==1 ||IGameController.Instance.level == 5 || IGameController.Instance.level == 6|| IGameController.Instance.level == 7|| IGameController.Instance.level == 8)
                {
                    transform.position = new Vector3(hitHoiSinh.point.x, hitHoiSinh.point.y+6);
                }
                else transform.position = new Vector3(hitHoiSinh.point.x, hitHoiSinh.point.y+0.5f);
            }
        }

        ani = (int) AniState.IDLE;
        checkdie = false;
        StopCoroutine(nameof(DoimauGameObj));
        StartCoroutine(nameof(DoimauGameObj));
    }
    /// <summary>
    /// Gives protection with a flashing tint: _baove stays true for 35 steps of 0.1 s, about 3.5 s,
    /// alternating a red tint and white (red first), then ends on white with _baove false.
    /// Restarting by name begins a fresh 35 steps.
    /// </summary>
    public IEnumerator DoimauGameObj()
    {
        
        _baove = true;
        bool check = false;
        int count = 35;
        while (true)
        {
            if (count <= 0)
            {
                sprite.color = new Color(1,1,1,1);
                _baove = false;
                break;
            }

            if (check)
            {
                sprite.color = new Color(1f, 1f, 1f, 1f);
            }
            else
            {
                sprite.color = new Color(1f, 0.5f, 0.5f, 1f);
            }
            
            check = !check;
            count -= 1;

            yield return (new WaitForSeconds(0.1f));
        }

    }
    /// <summary>
    /// Clears jump, velocity and death state and restarts the flashing protection; the EndMove call
    /// does nothing unless the stick was in use.
    /// </summary>
    public void PlayerReSet()
    {
        _isJumping = false;
        _rigid.velocity = Vector2.zero;
        boxdung.SetActive(true);
        ani = 0;
        checkdie = false;
        EndMove();
        StopCoroutine(nameof(DoimauGameObj));
        StartCoroutine(nameof(DoimauGameObj));
    }

    /// <summary>
    /// Ends the repeating fire loop and releases the stick state when the player is disabled.
    /// </summary>
    private void OnDisable()
    {
        _giuban = false;
        EndMove();
    }
}
