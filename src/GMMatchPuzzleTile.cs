/*
 * Drives one puzzle piece on the grid. Its own per-frame state machine on puzzleStatus animates
 * moves, falls with a squash on landing, and destruction with particles. It reports each
 * completion back through its PuzzleInfo with OnFinishMove, OnFinishFalldown and OnFinishDelete.
 * Grid cells become local positions from the context's base size, with y growing downward. During
 * a drag the piece follows the pointer; once the drag passes half a cell, it asks the context
 * whether that direction may swap, then calls SwapUnit or snaps back through RESET. SetContext and
 * SetUnitInfo are needed before Update or a drag runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GMMatchPuzzleTile : MonoBehaviour
	, IBeginDragHandler
	, IDragHandler
	, IEndDragHandler
	, IPointerClickHandler
{
	public enum PUZZLE_STATUS
	{
		STAY = 0,
		MOVE,
		FALLDOWN,
		LANDING,
		RESET,
		DIE,
		NORMAL_DESTROY,
		THUNDER_DESTROY,
		BOMB_DESTROY
	}

	private GMMatchPuzzleContext context;
	private GMMatchPuzzleContext.PuzzleInfo unitInfo;
	public int attribute{ get; set; }
	public int index{ get; set; }
	public GameObject mainGame { get; set; }
	public PUZZLE_STATUS puzzleStatus{ get; set; }
	public Vector3 endMovePosition { get; set; }
	public Vector3 startObjPosition { get; set; }

	private Vector3 targetPosition;
	private Vector3 prevPos = Vector3.zero;
	private int beginTime;
	/// <summary>
	/// Acceleration measured in cell heights per second squared, since stepFallDown multiplies it
	/// by the cell height.
	/// </summary>
	private const float gravity = 9.80655f;
	[SerializeField]
	private int timeLanding = 100;
	public int puzzleScore = 2;
	
	[SerializeField]
	ParticleSystem deleteParticle;
	[SerializeField]
	ParticleSystem eventDeleteParticleThunder;
	[SerializeField]
	ParticleSystem eventDeleteParticleBomb;
	
	[SerializeField]
	ParticleSystem thunderAuraParticlePref;
	ParticleSystem thunderAuraParticle;
	
	
	
	public bool isDeleteCountOver4{ get; set; }
	public bool isThunderEvent { get; set; }
	public bool isExplosionEvent { get; set; }

	public void SetContext( GMMatchPuzzleContext context )
	{
		this.context = context;
	}
	public void SetUnitInfo( GMMatchPuzzleContext.PuzzleInfo info )
	{
		this.unitInfo = info;
	}
	private Vector3 CalcPosition( int x, int y )
	{
		// For example, with 100x100 cells, cell (2,3) maps to (200,-300,0).
		return new Vector3( context.puzzleBaseSize.x * x, -context.puzzleBaseSize.y * y, 0 );
	}
	public void SetPosition( int x, int y )
	{
		this.transform.localPosition = CalcPosition( x, y );
	}
	public void MoveTo( int x, int y )
	{
		targetPosition = CalcPosition( x, y );
		puzzleStatus = PUZZLE_STATUS.MOVE;
	}
	
	public void FallDown( int x, int y )
	{
		//落下開始座標を計算する
		targetPosition = CalcPosition( x, y );
		// The start height anchors the gravity curve, which stepFallDown measures from this point.
		prevPos = this.transform.localPosition;
		beginTime = System.Environment.TickCount;
		puzzleStatus = PUZZLE_STATUS.FALLDOWN;
	}
	public void DeleteUnit()
	{
		puzzleStatus = PUZZLE_STATUS.NORMAL_DESTROY;
	}

	Vector2 dragRange;
	/// <summary>
	/// True means the rest of the gesture is ignored; it starts true, so drag events before a valid
	/// OnBeginDrag do nothing.
	/// </summary>
	bool isDragged = true;
	
	void Awake()
	{
		puzzleStatus = PUZZLE_STATUS.STAY;
	}
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		EffectProc();

		switch( puzzleStatus ){
		case PUZZLE_STATUS.STAY:			break;
		case PUZZLE_STATUS.RESET:			stepReset();			break;
		case PUZZLE_STATUS.MOVE:			stepMove();				break;
		case PUZZLE_STATUS.FALLDOWN:		stepFallDown();			break;
		case PUZZLE_STATUS.LANDING:			stepLanding();			break;
		case PUZZLE_STATUS.DIE:				stepDie();				break;
		case PUZZLE_STATUS.NORMAL_DESTROY:	stepNormalDestroy();	break;
		case PUZZLE_STATUS.THUNDER_DESTROY:	stepThunderDestroy();	break;
		case PUZZLE_STATUS.BOMB_DESTROY:	stepBombDestroy();		break;
		}
	}

	void EffectProc()
	{
		// Checked every frame: the aura exists while is_burst is set and is removed when it
		// clears.
		if( unitInfo.is_burst && thunderAuraParticle == null ){
			thunderAuraParticle = Instantiate( thunderAuraParticlePref );
			thunderAuraParticle.transform.parent = gameObject.transform;
			thunderAuraParticle.transform.localPosition = new Vector3(0,0,0);
			thunderAuraParticle.transform.localScale = gameObject.transform.localScale;
		}

		if( !unitInfo.is_burst && thunderAuraParticle != null ){
			// Unity's overloaded null check reports the field as null once the object is gone, so
			// the aura can be created again later.
			Destroy( thunderAuraParticle.gameObject);
		}
	}

	private void stepReset()
	{
		transform.localPosition = startObjPosition;
		puzzleStatus = PUZZLE_STATUS.STAY;
	}
	private void stepMove()
	{
		//目標位置へと徐々に移動
		Vector3 vec = ( targetPosition - transform.localPosition ) / 3.0f;
		transform.localPosition += vec;
		if( Vector3.Distance( Vector3.zero, vec ) < 0.1f ){
			puzzleStatus = PUZZLE_STATUS.STAY;
			unitInfo.OnFinishMove();
		}
	}
	
	private void stepFallDown()
	{
		float passTimeSec = ( System.Environment.TickCount - beginTime ) / 1000.0f;
		// Drop distance is g·t² in cells: after 0.5 s with 100-unit cells, 9.80655 × 0.25 × 100 ≈
		// 245 units.
		float odYObjPos = gravity * passTimeSec * passTimeSec * context.puzzleBaseSize.y;
		
		Vector3 vec = targetPosition - transform.localPosition;
		// Uses the position from before this frame's move, and the rest of the method still runs
		// in this frame.
		if( Vector3.Distance( Vector3.zero, vec ) <=  0.1f ){
			beginTime = System.Environment.TickCount;
			puzzleStatus = PUZZLE_STATUS.LANDING;
		}
		
		float preY = prevPos.y - odYObjPos ;
		// y follows the gravity curve but is clamped at the target so it never overshoots below
		// it, while x eases a third of the gap per frame.
		vec.y = targetPosition.y < preY ? preY : targetPosition.y;
		
		Vector3 move = this.transform.localPosition;
		move.x += vec.x / 3.0f;
		move.y = vec.y;
		transform.localPosition = move;
	}
	private void stepLanding()
	{
		int passTime = System.Environment.TickCount - beginTime;
		// Clamping makes the last frame use a full sine period, so the scale returns to about
		// (1,1).
		if( passTime >= timeLanding ){
			passTime = timeLanding;
			puzzleStatus = PUZZLE_STATUS.STAY;
			unitInfo.OnFinishFalldown();
		}
		
		// One sine period over timeLanding: the first half widens x to 1.1 and flattens y to 0.8,
		// and the second half reaches 0.9 and 1.2.
		float rate = 2 * Mathf.PI * passTime / timeLanding;
		float sinRate = Mathf.Sin( rate );
		float sx = 1 + 0.1f * sinRate;
		float sy = 1 - 0.2f * sinRate;
		transform.localScale = new Vector3( sx, sy, 1);	
	}
	
	private void stepDie()
	{
		// The owner is told before the object is destroyed.
		unitInfo.OnFinishDelete();
		Destroy( this.gameObject );
	}
	private void stepNormalDestroy()
	{
		// Each destroy state spawns its particle once, then DIE removes the tile on the next
		// frame.
		particleInstantiate( deleteParticle, false );
		
		puzzleStatus = PUZZLE_STATUS.DIE;
	}
	private void stepThunderDestroy()
	{
		particleInstantiate( eventDeleteParticleThunder, true );
		
		puzzleStatus = PUZZLE_STATUS.DIE;
	}
	private void stepBombDestroy()
	{
		particleInstantiate( eventDeleteParticleBomb, true );
		
		puzzleStatus = PUZZLE_STATUS.DIE;
	}
	
	
	private void particleInstantiate( ParticleSystem particlePref, bool isThunderEvent )
	{
		ParticleSystem ps = (ParticleSystem)Instantiate( particlePref );
		// Parented to the tile's parent at the tile's position, so the effect outlives the tile.
		ps.transform.parent = this.gameObject.transform.parent;
		ps.transform.localPosition = this.gameObject.transform.localPosition;
		ps.transform.localScale = this.gameObject.transform.localScale;
	}
	
	public void OnPointerClick( PointerEventData eventData )
	{
	}
	
	public void OnBeginDrag(PointerEventData ped)
	{
		// When play is inactive the whole gesture is ignored, not just this event.
		if( !context.isPlay ){
			isDragged = true;
			return;
		}
		isDragged = false;
		// Saved so RESET can snap the tile back here.
		startObjPosition = this.transform.localPosition;
		
		dragRange = Vector2.zero;
	}
	
	public void OnDrag(PointerEventData ped)
	{
		if( isDragged ){
			return;
		}
		// The accumulated pointer delta keeps the tile under the pointer.
		dragRange += ped.delta;
		this.transform.localPosition = startObjPosition + (Vector3)dragRange;

		float xRange = Mathf.Abs( dragRange.x );
		float yRange = Mathf.Abs( dragRange.y );

		// dir follows the dominant axis: 1 right, 3 left, 2 for a negative y delta and 0 for a
		// positive one. For example, a drag of (+60,-10) with 100-wide cells gives xRange 60 ≥ 50
		// and dir 1.
		int dir = 0;
		if( xRange > yRange ){
			// Below half a cell the tile just follows the pointer and no direction is decided.
			if( xRange < context.puzzleBaseSize.x / 2 ){
				return;
			}
			dir = ( dragRange.x > 0.0f ) ? 1 : 3;
		}else{
			if( yRange < context.puzzleBaseSize.y / 2 ){
				return;
			}
			dir = ( dragRange.y < 0.0f ) ? 2 : 0;
		}

		bool frag = context.IsRemoveUnit( unitInfo.posX, unitInfo.posY, dir );
		if( !frag ){
			// A rejected direction snaps the tile back and ends handling for this gesture.
			isDragged = true;
			puzzleStatus = PUZZLE_STATUS.RESET;
			return;
		}

		context.SwapUnit( unitInfo.posX, unitInfo.posY, dir );
		// Setting the flag makes one gesture trigger at most one swap.
		isDragged = true;
	}
	
	public void OnEndDrag(PointerEventData ped)
	{
		// Released before any direction was decided, so the tile snaps back.
		if( !isDragged ){
			puzzleStatus = PUZZLE_STATUS.RESET;
		}
		isDragged = true;
	}
}
