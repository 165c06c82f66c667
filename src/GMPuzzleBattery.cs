/*
 * Drives the battle cannon. It takes slingshot input from GMPuzzleShot, turns an axis object
 * toward the aim, and fires a bullet or skill projectile chosen from the shared GMPuzzleContext.
 * SetContext must be called before the first Update, because Update reads the current and next
 * bullet attributes and the skill state from the context every frame. When the skill flag or kind
 * changes, the held skill object is destroyed and a new one is built under objBatteryEffect.
 * Firing a bow or virus shot launches that held object and drops the reference to it.
 */
using UnityEngine;
using UnityEngine.UI;

/*
	@ brief 砲台・バトル

	GMPuzzleBatteryクラス
 */
public class GMPuzzleBattery : MonoBehaviour ,GMPuzzleShot.SlingListener
{
	[SerializeField]
	private GameObject	prefabBullet;
	[SerializeField]
	private GameObject	prefabThunderBullet;
	[SerializeField]
	private GameObject	prefabThunderShot;
	[SerializeField]
	private GameObject	prefabBombBullet;
	[SerializeField]
	private GameObject	prefabVirusShot;
	[SerializeField]
	private GameObject	prefabArrowShot;

	[SerializeField]
	private GameObject	objMain;
	[SerializeField]
	private GameObject	objAxis;
	[SerializeField]
	private GameObject	objBulletTrigger;
	[SerializeField]
	private GameObject	objNowBullet;
	[SerializeField]
	private GameObject	objNextBullet;
	[SerializeField]
	private GameObject	objBatteryEffect;

	[SerializeField]
	private float		scrnWidth	= 1280.0f;	/**< 仮想画面の幅 */
	[SerializeField]
	private float		scrnHeight	= 720.0f;	/**< 仮想画面の高さ */

	/// <summary>
	/// Unit vector along the axis's local +y, set by updateDirection. fireVelocity uses it as the
	/// flight direction of every launched projectile.
	/// </summary>
	private Vector3			vecDirection;
	private GMPuzzleContext	context;

	/// <summary>
	/// Skill projectile currently shown on the battery. It is set to null once fired, so the next
	/// skillNormal does not destroy a projectile in flight.
	/// </summary>
	private GameObject	objSkillEffect;

	/// <summary>
	/// Skill flag and kind seen on the previous Update, kept to detect a change.
	/// </summary>
	private bool is_skill_prev;
	private GMPuzzleContext.SKILL skill_prev;

	public GMPuzzleBattery()
	{
	}

	public void SetContext( GMPuzzleContext context )
	{
		this.context = context;
	}

	void Start()
	{
		// Registers this battery with the trigger's GMPuzzleShot so that OnMove and OnShot arrive
		// here.
		objBulletTrigger.GetComponent<GMPuzzleShot>().SetListener( this );
	}

	/// <summary>
	/// Sprites are refreshed every frame from the context, and the skill visuals change when
	/// isBatterySkill flips or one battery skill follows another between frames.
	/// </summary>
	void Update()
	{
		int nbullet	= context.NowBullet;
		int nnext	= context.NextBullet;

		// Bullet indices come from the context and must lie within unitAttribName.
		objNowBullet.GetComponent<SpriteAtlasUV>().spriteName = context.unitAttribName[nbullet];
		objNextBullet.GetComponent<SpriteAtlasUV>().spriteName = context.unitAttribName[nnext];

		context.UpdateSkill();

		bool is_skill = context.isBatterySkill;
		// Visuals are rebuilt only on a change. Switching from BOW straight to BOMB while the flag
		// stays true still calls SkillBattery.
		if( is_skill_prev != is_skill || skill_prev != context.nowBatterySkill ){ SkillBattery( is_skill ); }
		is_skill_prev = is_skill;
		skill_prev = context.nowBatterySkill;
	}

	/// <summary>
	/// Base rotation that updateDirection composes the aim rotation with. It stays at identity
	/// unless setBase stores the axis's current rotation.
	/// </summary>
	private Quaternion rotBase = Quaternion.identity;

	private void SkillBattery( bool is_skill )
	{
		// Clears the old effect and shows the normal bullet first, so leaving a skill needs no
		// separate cleanup.
		skillNormal();
		if(!is_skill){ return; }

		objNowBullet.SetActive( false );

		switch( context.nowBatterySkill )
		{
			case GMPuzzleContext.SKILL.SLOW		: skillSlow(); break;
			case GMPuzzleContext.SKILL.STOP		: skillStop(); break;
			case GMPuzzleContext.SKILL.REVERSE	: skillReverse(); break;
			case GMPuzzleContext.SKILL.BOW		: skillBow(); break;
			case GMPuzzleContext.SKILL.BOMB		: skillBomb(); break;
			case GMPuzzleContext.SKILL.BURST	: skillBurst(); break;
			case GMPuzzleContext.SKILL.VIRUS	: skillVirus(); break;
		}
	}

	private void skillNormal()
	{
		if( objSkillEffect != null ){ Object.Destroy( objSkillEffect ); }
		objSkillEffect = null;
		objNowBullet.SetActive( true );
	}

	private void skillBow()
	{
		objSkillEffect = prefabInstantiate( objBatteryEffect, prefabArrowShot );
	}

	private void skillBomb()
	{
		objSkillEffect = prefabInstantiate( objBatteryEffect, prefabBombBullet );
	}

	private void skillBurst()
	{
		objSkillEffect = prefabInstantiate( objBatteryEffect, prefabThunderBullet );
	}

	private void skillReverse()
	{
	}

	private void skillSlow()
	{
	}

	private void skillStop()
	{
	}

	private void skillVirus()
	{
		objSkillEffect = prefabInstantiate( objBatteryEffect, prefabVirusShot );
		var obj = objSkillEffect.GetComponent<GMPuzzleVirusBullet>();
		// The virus projectile gets the context before it is moved.
		obj.SetContext( context );

		// スクリプトで動かすので 重力演算とかさせない
		objSkillEffect.GetComponent<Rigidbody2D>().isKinematic = true;
	}
	private void setBase( float raw_x, float raw_y )
	{
		rotBase = objAxis.transform.localRotation;
	}

	// 方角転換
	private bool updateDirection( Vector2 pos )
	{
		// The aim points opposite to the pointer offset: a pos of (10,-20) aims along (-10,20).
		Vector3 raw = -pos;
		raw.z = 0;
		// Rotation that takes +y onto the aim direction, applied on top of rotBase.
		var fromRotate = Quaternion.FromToRotation( new Vector3( 0.0f, 1.0f, 0.0f ), raw.normalized );
		objAxis.transform.localRotation = fromRotate * rotBase;

		vecDirection = objAxis.transform.localRotation * new Vector3( 0.0f, 1.0f, 0.0f );

		return true;
	}

	// 発射
	private void FireBullet( Vector2 pos )
	{
		// Shots are dropped while paused or while the context disallows shooting.
		if( context.isPause )
		{
			return;
		}
			
		if( !context.isShoot )
		{
			return;
		}

		if( !context.isBatterySkill )
		{
			fireNormalBullet( pos );
			return;
		}

		// SLOW, STOP and REVERSE have no projectile of their own, so they fall through to a normal
		// bullet.
		switch( context.nowBatterySkill )
		{
			case GMPuzzleContext.SKILL.BURST	: fireBurstBullet( pos ); break;
			case GMPuzzleContext.SKILL.BOW		: fireArrowBullet( pos ); break;
			case GMPuzzleContext.SKILL.VIRUS	: fireVirusBullet( pos ); break;
			case GMPuzzleContext.SKILL.BOMB		: fireBombBullet( pos ); break;
			default : fireNormalBullet( pos ); break;
		}
	}

	/// <summary>
	/// Burst direction is kept until the thunder effect ends, when OnFinishThunder passes it to
	/// BurstAttack.
	/// </summary>
	private Vector2 posThunder;

	private void fireBurstBullet( Vector2 pos )
	{
		// Halts the flow while the thunder plays; OnFinishThunder sets it back to true.
		context.isFlow = false;

		posThunder = -pos.normalized;
		// Full angle of the aim from +x in the range 0..2π. For (0,-1), acos gives π/2 and the y<0
		// branch makes it 3π/2. Halving it gives the quaternion half-angle for a z rotation.
		float theta = Mathf.Acos( posThunder.x );
		if( posThunder.y < 0 ){ theta = 2.0f*Mathf.PI - theta; }
		theta /= 2.0f;

		float cos_t = Mathf.Cos( theta );
		float sin_t = Mathf.Sin( theta );

		Quaternion rot = new Quaternion( 0, 0, sin_t, cos_t );

		var obj = prefabInstantiate( objBatteryEffect, prefabThunderShot );
		obj.transform.localRotation = rot;
		obj.GetComponent<GMPuzzleEffectWatch>().SetListener( new GMPuzzleEffectWatch.OnFinishEffect( OnFinishThunder ) );
	}

	private void OnFinishThunder()
	{
		context.BurstAttack( transform.position, posThunder);
		context.isFlow = true;
	}

	private void fireArrowBullet( Vector2 pos )
	{
		// Between a shot and OnFinishFireBullet no arrow is held, so a shot in that gap is
		// ignored.
		if( objSkillEffect == null ){ return; }

		var bullet = objSkillEffect.GetComponent<GMPuzzleThrowObject>();
		// When the arrow finishes, a new one is loaded if the bow skill is still active.
		bullet.SetListener( new GMPuzzleThrowObject.OnFinishShot( OnFinishFireBullet ) );
		fireVelocity( pos, bullet );
		// Releases the arrow so that the next skillNormal does not destroy it in flight.
		objSkillEffect = null;

	}
	private void OnFinishFireBullet()
	{
		if( !context.isBatterySkill ){ return; }
		skillBow();
	}

	private void fireVirusBullet( Vector2 pos )
	{
		if( objSkillEffect == null ){ return; }

		var bullet = objSkillEffect.GetComponent<GMPuzzleThrowObject>();
		fireVelocity( pos, bullet );
		objSkillEffect = null;
	}

	private void fireBombBullet( Vector2 pos )
	{
		// The bomb spawns no projectile. The context attacks from the battery position along the
		// negated pointer offset.
		Vector3 dir = -pos;
		context.BombAttack( transform.position, (Vector2)dir );
	}

	// 通常の弾を発射
	private void fireNormalBullet( Vector2 pos )
	{
		// The cast requires prefabBullet to carry a GMPuzzleBullet.
		var bullet = (GMPuzzleBullet)fireAnyBullet( pos, prefabBullet );
		int attr = context.NowBullet;
		bullet.SetAttrib( objMain, context, attr );
		context.FireBullet();
	}

	private GMPuzzleThrowObject fireAnyBullet( Vector2 pos, GameObject prefab )
	{
		// Spawns under the battery itself rather than objBatteryEffect, then gives it the context
		// and launches it.
		GameObject obj = prefabInstantiate( gameObject, prefab );
		var bullet = obj.GetComponent<GMPuzzleThrowObject>();
		bullet.SetContext( context );

		fireVelocity( pos, bullet );

		return bullet;
	}

	private void fireVelocity( Vector2 pos, GMPuzzleThrowObject bullet )
	{
		// Speed is fixed at 400. The direction is vecDirection from the latest updateDirection.
		float v = 400f;

		bullet.SetDirection( vecDirection, v );
	}

	private GameObject prefabInstantiate( GameObject parent, GameObject prefab )
	{
		var obj = Object.Instantiate<GameObject>( prefab );
		// The local transform is reset after parenting so the object sits at the parent's origin
		// with no extra rotation and unit scale.
		obj.transform.parent = parent.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localRotation = Quaternion.identity;
		obj.transform.localScale = Vector3.one;

		return obj;
	}

	/*
		@ brief 保持弾の交代
	 */
	public void SwapNextBullet()
	{
		context.ChangeBullet();
	}

	private Vector3 ToScreenPosition(float raw_x,float raw_y)
	{
		// Scales raw pixels to the virtual screen by height, then recentres. On a screen 1080 high
		// the rate is 720/1080, so (960,540) maps to (640-640, 360-360) = (0,0).
		float fscreen_rate = scrnHeight / Screen.height;

		float x = raw_x * fscreen_rate - scrnWidth/2.0f;
		float y = raw_y * fscreen_rate - scrnHeight/2.0f;

		return new Vector3( x, y, 0 );
	}


	// interface GMPuzzleShot.SlingListener
	void GMPuzzleShot.SlingListener.OnMove( Vector2 pos )
	{
		updateDirection( pos );
	}
	void GMPuzzleShot.SlingListener.OnShot( Vector2 pos )
	{
		// The shot offset is shifted by the battery's local position before aiming, whereas OnMove
		// aims with the raw offset.
		pos += (Vector2)transform.localPosition;

		if( updateDirection( pos ) )
		{
			FireBullet( pos );
		}
	}
}
