/*
 * Plays looping DOTween animations for a speech-balloon icon on a UI prefab. ShowBalloon maps an
 * image name to a BallonType. ExecuteMotion then hides every icon root, fades the whole balloon in
 * through ResultCanvasGroup, enables the chosen root and starts that icon's method. Each icon
 * method stores its looping Sequence in the shared sequence field, and some also start endless
 * tweens directly on transforms, which killLooseTweens stops by target. FadeOut fades the balloon
 * out and, when it finishes, kills the stored sequence and those loose tweens.
 */
using UnityEngine;
using DG.Tweening;

public class BallonMotion : PrefabBehaviour
{
	/// <summary>
	/// Alpha endpoints for the fade-in in ExecuteMotion, the fade-out in FadeOut and the sweat
	/// drops' fades.
	/// </summary>
	private static readonly float MaxAlpha = 1.0f;
	private static readonly float MinAlpha = 0.0f;

	/// <summary>
	/// Holds the looping sequence of whichever icon method ran last. Every icon method overwrites
	/// it, so with TypeAll only the heart sequence ends up here.
	/// </summary>
	protected Sequence sequence;
	/// <summary>
	/// Holds the current whole-balloon fade, either the fade-in from ExecuteMotion or the fade-out
	/// from FadeOut. Each kills the previous one before replacing it.
	/// </summary>
	protected Sequence fadeSequence;

	/// <summary>
	/// Only ExecuteMotion reads this, so a change made through SetBallonType shows nothing until
	/// the motion is executed again.
	/// </summary>
	[SerializeField]
	private BallonType ballonType;

	/// <summary>
	/// TypeAll is 0 and makes ExecuteMotion show and animate every icon at once. Each other member
	/// selects one root.
	/// </summary>
	public enum BallonType
	{
		TypeAll = 0,
		TypeTrouble,
		TypeSweat,
		TypeQuestion,
		TypeTips,
		TypePoint,
		TypeNote,
		TypeGmark,
		TypeExclamation,
		TypeAngry,
		TypeHeart,
	}

	/// <summary>
	/// When set, Start plays the motion for the serialized ballonType without any ShowBalloon call.
	/// </summary>
	[SerializeField]
	private bool isAutoPlay;

	[SerializeField]
	private CanvasGroup ResultCanvasGroup;


	[SerializeField]
	private CanvasGroup troubleRoot;

	/// <summary>
	/// iconTrouble rotates indices 0 to 3, so this needs at least four entries. killLooseTweens
	/// walks all of them.
	/// </summary>
	[SerializeField]
	private GameObject[] troubles;

	[SerializeField]
	private CanvasGroup sweatsRoot;

	[SerializeField]
	private GameObject[] sweats;

	[SerializeField]
	private CanvasGroup tipsRoot;

	[SerializeField]
	private GameObject[] tipses;

	/// <summary>
	/// Shake settings passed to the endless position shake in iconTips.
	/// </summary>
	[SerializeField]
	private int strength = 10;

	[SerializeField]
	private int vibrato = 20;

	[SerializeField]
	private float randomness = 90;

	[SerializeField]
	private bool snapping = false;

	[SerializeField]
	private bool fadeout = true;

	[SerializeField]
	private CanvasGroup pointRoot;

	[SerializeField]
	private GameObject[] points;

	[SerializeField]
	private CanvasGroup noteRoot;

	[SerializeField]
	private GameObject note;

	[SerializeField]
	private CanvasGroup gmarkRoot;

	[SerializeField]
	private GameObject gmark;

	/// <summary>
	/// Played from the gmark sequence at 0.4 s into each loop.
	/// </summary>
	[SerializeField]
	private ParticleSystem gmarkParticle;

	[SerializeField]
	private CanvasGroup questionRoot;

	[SerializeField]
	private GameObject question;

	[SerializeField]
	private CanvasGroup exclamationRoot;

	[SerializeField]
	private GameObject exclamation;

	[SerializeField]
	private CanvasGroup angryRoot;

	[SerializeField]
	private GameObject angry;

	[SerializeField]
	private CanvasGroup heartRoot;

	[SerializeField]
	private GameObject heart;

	public override void Awake()
	{
		// Hides every icon root before the first frame, so nothing shows until a motion runs.
		Initialize();
	}

	public override void Start()
	{
		// Start runs after Awake, so the roots are already hidden when auto play begins.
		if (this.isAutoPlay)
		{
			ExecuteMotion();
		}
	}

	/// <summary>
	/// 吹き出しを表示する
	/// </summary>
	public void ShowBalloon(string imageName, float speed = 0.1f, System.Action cb = null)
	{
		this.gameObject.SetActive(true);
		// Names not listed here leave ballonType unchanged, so the previously set icon plays
		// again.
		switch (imageName)
		{
			// ( ・∀・)つ〃∩＜（困ったな・・・
			case "troubled":
				SetBallonType(BallonType.TypeTrouble);
				break;

			// (；゜Д゜)＜ ！
			case "exclamation":
				SetBallonType(BallonType.TypeExclamation);
				break;

			// (-"-)＜ ・・・
			case "silence":
				SetBallonType(BallonType.TypePoint);
				break;

			// (；゜Д゜)＜ あわわ
			case "sweat":
				SetBallonType(BallonType.TypeSweat);
				break;

			// (・・)＜ 考え中
			case "question":
				SetBallonType(BallonType.TypeQuestion);
				break;

			// (・∀・)＜ こうかな？
			case "inspiration":
				SetBallonType(BallonType.TypeTips);
				break;

			// (*・‐・*)ﾉ旦 もういいよ・・
			case "note":
				SetBallonType(BallonType.TypeNote);
				break;

			// Σ(・∀・)＜ もしかして・・・
			case "gold":
				SetBallonType(BallonType.TypeGmark);
				break;

			case "heart":
				SetBallonType(BallonType.TypeHeart);
				break;

			case "angry":
				SetBallonType(BallonType.TypeAngry);
				break;
		}
		ExecuteMotion();
		// The callback runs as soon as the motion has been started, not when the 0.8 s fade-in
		// finishes.
		if (cb != null)
		{
			cb();
		}
	}

	/// <summary>
	/// 吹き出しを非表示にする
	/// </summary>
	public void HideBalloon(float speed = 0.1f, System.Action cb = null)
	{
		// Unlike ShowBalloon, the callback here is deferred until the 0.5 s fade-out completes.
		FadeOut(cb);
	}

	public void FadeOut(System.Action callback = null)
	{
		// Killing first stops a running fade-in from ExecuteMotion, so it does not keep driving
		// ResultCanvasGroup's alpha against this fade-out.
		this.fadeSequence.Kill();
		this.fadeSequence = DOTween.Sequence()
			.OnStart(() =>
			{
				this.troubleRoot.alpha = MaxAlpha;
			})
			.Append(ResultCanvasGroup.DOFade(MinAlpha, 0.5f).SetEase(Ease.InSine))
			.OnComplete(() =>
			{
				// The last looping sequence and the free-standing loops (trouble spinners, shakes,
				// note tweens) are killed once the fade completes.
				this.sequence.Kill();
				killLooseTweens();
				this.fadeSequence.Kill();
				// The caller's callback runs only after the loops and the fade itself have been
				// killed.
				if (callback != null)
				{
					callback();
				}
			});
		this.fadeSequence.Play();
	}

	[ContextMenu("Fade Out")]
	public void DebugFadeOut()
	{
		FadeOut();
	}

	public void SetBallonType(BallonType value)
	{
		this.ballonType = value;
	}

	public BallonType GetBallonType()
	{
		return this.ballonType;
	}

	public void Initialize()
	{
		// Passing false only deactivates the roots, and no icon method runs.
		initActiveAll(false);
	}

	[ContextMenu("Execute Motion")]
	public void ExecuteMotion()
	{
		// The last sequence stored by an icon method is killed, together with the loose tweens
		// started directly on transforms (rotations, shakes, note scale/jump).
		this.sequence.Kill();
		killLooseTweens();

		// Deactivates every root, so only the one chosen below is visible.
		initActiveAll(false);

		// A FadeOut still in progress is killed before the fade-in replaces fadeSequence.
		this.fadeSequence.Kill();
		// Alpha is forced to 0 on start and then raised to 1 over 0.8 s, so a repeated call
		// restarts the fade from invisible.
		this.fadeSequence = DOTween.Sequence()
		.OnStart(() =>
		{
			this.ResultCanvasGroup.alpha = MinAlpha;
		})
		.Append(this.ResultCanvasGroup.DOFade(MaxAlpha, 0.8f));
		this.fadeSequence.Play();

		// Each case enables one root and starts its animation. TypeAll instead enables all roots
		// and runs all ten icon methods in turn.
		switch (this.ballonType)
		{
			case BallonType.TypeExclamation:
				initActive(this.exclamationRoot, true);
				iconExclamation();
				break;

			case BallonType.TypeGmark:
				initActive(this.gmarkRoot, true);
				iconGmark();
				break;

			case BallonType.TypeNote:
				initActive(this.noteRoot, true);
				iconNote();
				break;

			case BallonType.TypePoint:
				initActive(this.pointRoot, true);
				iconPoint();
				break;

			case BallonType.TypeQuestion:
				initActive(this.questionRoot, true);
				iconQuestion();
				break;

			case BallonType.TypeSweat:
				initActive(this.sweatsRoot, true);
				iconSweat();
				break;

			case BallonType.TypeTips:
				initActive(this.tipsRoot, true);
				iconTips();
				break;

			case BallonType.TypeTrouble:
				initActive(this.troubleRoot, true);
				iconTrouble();
				break;

			case BallonType.TypeAngry:
				initActive(this.angryRoot, true);
				iconAngry();
				break;

			case BallonType.TypeHeart:
				initActive(this.heartRoot, true);
				iconHeart();
				break;

			case BallonType.TypeAll:
				initActiveAll(true);
				break;
		}

	}

	void initActive(CanvasGroup target, bool isActive)
	{
		// Moves the parent of the target root back to its local origin, then enables the target.
		var root = target.transform.parent;
		root.transform.localPosition = Vector3.zero;
		target.gameObject.SetActive(true);
	}

	void initActiveAll(bool isActive)
	{
		this.exclamationRoot.gameObject.SetActive(isActive);
		this.gmarkRoot.gameObject.SetActive(isActive);
		this.noteRoot.gameObject.SetActive(isActive);
		this.pointRoot.gameObject.SetActive(isActive);
		this.questionRoot.gameObject.SetActive(isActive);
		this.sweatsRoot.gameObject.SetActive(isActive);
		this.tipsRoot.gameObject.SetActive(isActive);
		this.troubleRoot.gameObject.SetActive(isActive);
		this.angryRoot.gameObject.SetActive(isActive);
		this.heartRoot.gameObject.SetActive(isActive);
		// With true, all ten icon animations start together.
		if (isActive)
		{
			iconTrouble();
			iconSweat();
			iconQuestion();
			iconTips();
			iconPoint();
			iconNote();
			iconGmark();
			iconExclamation();
			iconAngry();
			iconHeart();
		}
	}

	/// <summary>
	/// DOKill on a transform stops the tweens that target it. That covers the tweens started
	/// outside a Sequence: the trouble spinners, the tips and angry shakes, and the three note
	/// loops.
	/// </summary>
	private void killLooseTweens()
	{
		foreach (var trouble in this.troubles)
		{
			trouble.transform.DOKill();
		}
		this.tipsRoot.transform.DOKill();
		this.angryRoot.transform.DOKill();
		this.note.transform.DOKill();
	}

	void iconTrouble()
	{
		// Pulses the root from 0.8 to 1.0 and back, 0.8 s each way, for a 1.6 s loop.
		this.sequence = DOTween.Sequence()
			.OnStart(() => 
			{
				this.troubleRoot.transform.localScale = new Vector3(0.8f, 0.8f, 0f);
			})
			.Append(this.troubleRoot.transform.DOScale(1.0f, 0.8f))
			.Append(this.troubleRoot.transform.DOScale(0.8f, 0.8f))
			.SetLoops(-1);
		this.sequence.Play();

		// Each relative rotation adds a full turn per loop, so the pieces spin continuously. Index
		// 1 turns the opposite way, and index 3 takes 4 s per turn instead of 1.2 s.
		this.troubles[0].transform.DORotate(new Vector3(0, 0, 360), 1.2f).SetRelative().SetLoops(-1);
		this.troubles[1].transform.DORotate(new Vector3(0, 0, -360), 1.2f).SetRelative().SetLoops(-1);
		this.troubles[2].transform.DORotate(new Vector3(0, 0, 360), 1.2f).SetRelative().SetLoops(-1);
		this.troubles[3].transform.DORotate(new Vector3(0, 0, 360), 4.0f).SetRelative().SetLoops(-1);
	}

	void iconSweat()
	{
		// The drops start at y=100 and fall to startPosition 0 while fading in. They then continue
		// to endPosition -100 while fading out, a 200-unit path per loop. The right drop (x=30)
		// runs 0.2 s behind the left one (x=-30).
		var startPosition = 0f;
		var endPosition = -100f; // 上から下に
		this.sequence = DOTween.Sequence()
			.OnStart(() => 
			{
				this.sweats[0].GetComponent<CanvasGroup>().alpha = 0f;
				this.sweats[1].GetComponent<CanvasGroup>().alpha = 0f;
				this.sweats[0].transform.localPosition = new Vector3(-30f, 100f, 0f);
				this.sweats[1].transform.localPosition = new Vector3(30f, 100f, 0f);
			})
			.Append(this.sweats[0].transform.DOLocalMoveY(startPosition, 1.0f).SetEase(Ease.OutCubic))
			.Join(this.sweats[0].GetComponent<CanvasGroup>().DOFade(MaxAlpha, 0.5f).SetEase(Ease.OutExpo))
			.Join(this.sweats[1].transform.DOLocalMoveY(startPosition, 1.0f).SetEase(Ease.OutCubic).SetDelay(0.2f))
			.Join(this.sweats[1].GetComponent<CanvasGroup>().DOFade(MaxAlpha, 0.5f).SetEase(Ease.OutExpo))
			.Append(this.sweats[0].transform.DOLocalMoveY(endPosition, 1.0f).SetEase(Ease.InCubic))
			.Join(this.sweats[0].GetComponent<CanvasGroup>().DOFade(MinAlpha, 1.0f).SetEase(Ease.InExpo))
			.Join(this.sweats[1].transform.DOLocalMoveY(endPosition, 1.0f).SetEase(Ease.InCubic).SetDelay(0.2f))
			.Join(this.sweats[1].GetComponent<CanvasGroup>().DOFade(MinAlpha, 1.0f).SetEase(Ease.InExpo))
			.SetLoops(-1);
		this.sequence.Play();
	}

	// inspiration
	void iconTips()
	{
		// A 1 s shake with fade-out, looped endlessly on the root. killLooseTweens stops it, and
		// killing sequence does not.
		this.tipsRoot.transform.DOShakePosition(1f, strength, vibrato, randomness, snapping, fadeout).SetLoops(-1);

		// Sequenceで制御
		this.sequence = DOTween.Sequence()
			.OnStart(() => 
			{
				// Only the second tips child blinks, and its alpha is reset to 0 when the sequence
				// first starts.
				this.tipses[1].GetComponent<CanvasGroup>().alpha = 0f;
			})
			.Append(this.tipses[1].GetComponent<CanvasGroup>().DOFade(1f, 0.1f))
			.Join(this.tipses[1].GetComponent<CanvasGroup>().DOFade(0f, 0.1f).SetDelay(0.1f))
			.Join(this.tipses[1].GetComponent<CanvasGroup>().DOFade(1f, 0.1f).SetDelay(0.1f))
			.Join(this.tipses[1].GetComponent<CanvasGroup>().DOFade(0f, 0.1f).SetDelay(0.1f))
			.AppendInterval(1f)
			.SetLoops(-1, LoopType.Yoyo);
		// With LoopType.Yoyo, alternate loops play in reverse, so on those cycles the 1 s pause
		// comes before the blink.
		this.sequence.Play();
	}

	void iconPoint()
	{
		this.sequence = DOTween.Sequence()
			.OnStart(() => 
			{
				// Every dot starts at scale zero. The first pops in at once and the other two
				// follow after 0.4 s, with elastic overshoot.
				for (int i = 0; i < points.Length; i++)
				{
					points[i].transform.localScale = new Vector3(0f, 0f, 0f);
				}

			})
			.Append(this.points[0].transform.DOScale(1f, 0.5f).SetEase(Ease.OutElastic))
			.Join(this.points[1].transform.DOScale(1f, 0.5f).SetEase(Ease.OutElastic).SetDelay(0.4f))
			.Join(this.points[2].transform.DOScale(1f, 0.5f).SetEase(Ease.OutElastic).SetDelay(0.4f))
			.AppendInterval(1f)
			.Join(this.points[0].transform.DOScale(0f, 0.2f).SetDelay(0.1f))
			.Join(this.points[1].transform.DOScale(0f, 0.2f).SetDelay(0.1f))
			.Join(this.points[2].transform.DOScale(0f, 0.2f).SetDelay(0.1f))

			.SetLoops(-1);
		this.sequence.Play();
	}

	void iconNote()
	{
		// The note starts tilted 10° at 0.8 scale. The scale and rotation loops then yoyo between
		// these values and scale 1.0 and -10°.
		this.note.transform.localEulerAngles = Vector3.forward * 10f;
		this.note.transform.localScale = Vector3.one * 0.8f;
		this.note.transform.DOScale(Vector3.one, 0.6f).SetEase(Ease.OutElastic).SetLoops(-1, LoopType.Yoyo);
		this.note.transform.DORotate(new Vector3(0, 0, -10), 1f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
		// Jumps toward local zero twice per second with 30 units of jump power, snapping to whole
		// values. All three note loops are loose tweens that killLooseTweens removes through
		// note.transform.
		this.note.transform.DOLocalJump(Vector3.zero, 30f, 2, 1, true).SetLoops(-1);
	}

	void iconGmark()
	{
		this.sequence = DOTween.Sequence()
			.OnStart(() => 
			{
				// Rotation and scale are reset when the sequence first starts, so a rerun begins
				// from a 0.6 scale with no spin.
				this.gmark.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
				this.gmark.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
			})
			.Append(this.gmark.transform.DOScale(1f, 0.8f).SetEase(Ease.OutCubic))
			.Join(this.gmark.transform.DORotate(new Vector3(0, -360, 0), 0.5f, RotateMode.FastBeyond360).SetDelay(0.2f))
			.Append(this.gmark.transform.DOScale(0.6f, 0.8f).SetEase(Ease.InCubic))
			.InsertCallback(0.4f, () =>
			{
				// Inserted at 0.4 s, so the particle burst fires partway through the grow phase.
				this.gmarkParticle.Play();
			})
			.SetLoops(-1);
		this.sequence.Play();
	}

	void iconQuestion()
	{
		// The mark drops from y=50 to y=0 in 0.6 s, squashing its height to 0.2 near the end. It
		// then springs back up to 50 while restoring its height and spinning once around Y.
		var startPosition = 50f;
		var endPosition = 0f; // 上から下に
		this.sequence = DOTween.Sequence()
			.OnStart(() => 
			{
				this.question.transform.localPosition = new Vector3(0f, startPosition, 0f);
				this.question.transform.localScale = Vector3.one;
			})
			.Append(this.question.transform.DOLocalMoveY(endPosition, 0.6f).SetEase(Ease.InOutCubic))
			.Join(this.question.transform.DOScaleY(0.2f, 0.2f).SetEase(Ease.Linear).SetDelay(0.4f))
			.Append(this.question.transform.DOLocalMoveY(startPosition, 0.5f).SetEase(Ease.OutCubic))
			.Join(this.question.transform.DOScaleY(1f, 0.5f).SetEase(Ease.OutExpo))
			.Join(this.question.transform.DORotate(new Vector3(0, 360, 0), 0.5f, RotateMode.FastBeyond360))
			.SetLoops(-1);
		this.sequence.Play();
	}

	void iconExclamation()
	{
		this.sequence = DOTween.Sequence()
			.OnStart(() => 
			{
				// Grows from 0.8 to 1.0 with elastic overshoot over 1 s, then returns to 0.8 in
				// 0.5 s, a 1.5 s loop.
				this.exclamation.transform.localScale = Vector3.one * 0.8f;
			})
			.Append(this.exclamation.transform.DOScale(1, 1.0f).SetEase(Ease.OutElastic))
			.Append(this.exclamation.transform.DOScale(0.8f, 0.5f).SetEase(Ease.InCubic))
			.SetLoops(-1);
		this.sequence.Play();
	}

	void iconAngry()
	{
		// These locals shadow the serialized shake fields with the same values, so inspector
		// changes to those fields do not affect this shake.
		float strength = 10;
		float vibrato = 20;
		float randomness = 90;

		this.sequence = DOTween.Sequence()
			.OnStart(() => 
			{
				this.angry.transform.localScale = Vector3.one * 0.8f;
			})
			.Append(this.angry.transform.DOScale(1, 0.5f).SetEase(Ease.OutElastic))
			.Append(this.angry.transform.DOScale(0.8f, 0.4f).SetEase(Ease.InCubic))
			.SetLoops(-1);
		this.sequence.Play();
		// The shake runs on the root while the scale pulse runs on the child, so the two tweens
		// never target the same transform.
		this.angryRoot.transform.DOShakePosition(1f, strength, (int)vibrato, randomness, false, true).SetLoops(-1);
	}

	void iconHeart()
	{
		// Heartbeat: 0.65 to 1 in 0.3 s, a dip to 0.8 and back to 1 in 0.15 s each, then an ease
		// down to 0.65 over 0.8 s. That makes a 1.4 s loop that ends where it started.
		var smallRatio = 0.65f;

		this.sequence = DOTween.Sequence()
			.OnStart(() => 
			{
				this.heart.transform.localScale = Vector3.one * smallRatio;
			})
			.Append(this.heart.transform.DOScale(1, 0.3f).SetEase(Ease.InCubic))
			.Append(this.heart.transform.DOScale(0.8f, 0.15f).SetEase(Ease.InOutCubic))
			.Append(this.heart.transform.DOScale(1, 0.15f).SetEase(Ease.InOutCubic))
			.Append(this.heart.transform.DOScale(smallRatio, 0.8f).SetEase(Ease.OutCubic))
			.SetLoops(-1);
		this.sequence.Play();
	}
}
