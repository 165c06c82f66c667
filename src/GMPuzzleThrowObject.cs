/*
 * Base for thrown pieces. SetDirection launches the body through Rigidbody2D, and the first
 * collision with a unit is handed to the subclass's HitUnit. After hitting something or leaving
 * the bounds, the object notifies its listener and destroys itself.
 */
using UnityEngine;

public abstract class GMPuzzleThrowObject : MonoBehaviour
{
	public delegate void OnFinishShot();

	[SerializeField]
	private float speedBase = 100.0f;
	[SerializeField]
	private float scrnWidth = 1280.0f;
	[SerializeField]
	private float scrnHeight = 720.0f;
	private bool isDie;
	private OnFinishShot callback;
	protected GMPuzzleContext context;

	public void SetListener(OnFinishShot callback)
	{
		this.callback = callback;
	}

	public void SetContext(GMPuzzleContext context)
	{
		this.context = context;
	}

	virtual protected void SetTransform(Vector3 dir)
	{
		// 飛ぶ方向に応じて姿勢制御をする場合はここをオーバーライドする
	}

	/// <summary>
	/// オブジェクトが飛んでいく方向を指定する
	/// </summary>
	/// <param name="dir">方向</param>
	public void SetDirection(Vector3 dir, float velocity)
	{
		SetTransform(dir);

		Rigidbody2D rb = GetComponent<Rigidbody2D>();
        rb.isKinematic = false;
		// Velocity is divided by speedBase: a velocity of 500 with the default base of 100 gives
		// speed 5 along dir.
		Vector3 vec = dir.normalized * velocity / speedBase;
        rb.velocity = vec;
	}

	// Use this for initialization
	void Start ()
	{
		this.isDie = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		Vector3 pos = this.transform.localPosition;
		// Bounds are checked in local coordinates against the full width and height, not half of
		// them.
		if(Mathf.Abs(pos.x) > scrnWidth || Mathf.Abs(pos.y) > scrnHeight)
		{
			this.isDie = true;
		}
		if(this.isDie == true)
		{
			if(callback != null)
			{
				callback();
			}
			Destroy(gameObject);
		}
	}

	private void OnCollisionEnter2D(Collision2D collision)
	{
		// Only the first collision counts; the object is destroyed on the next Update even when it
		// hit something other than a unit.
		if(this.isDie == true)
		{
			return;
		}
		this.isDie = true;

		GameObject obj = collision.gameObject;
		GMPuzzleUnit unit = obj.GetComponent<GMPuzzleUnit>();
		if(unit == null)
		{
			return;
		}
		HitUnit(obj, unit);
	}

	abstract protected void HitUnit(GameObject target, GMPuzzleUnit unit);
}
