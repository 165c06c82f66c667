/*
 * Plays a character's eye blink or lip sync by passing face part sprites to a callback. Init reads
 * speed, interval and flags for the face kind set in the inspector, then loads the parts from a
 * sprite atlas. The coroutine started in OnEnable loops forever: it waits between cycles and shows
 * each part in turn while isPlayAnim is true, returning to the base sprite after every cycle.
 * Play, Stop and Pause only change isPlayAnim and reset the sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using Lanbeno.Component;

public class CharaFaceAnimation : ContentsBehaviour {

	public bool isPlayAnim;


	public Image texBaseFace;
	public Image texFaceAnim;
	public List<Sprite> faceAnimPartList;
	
	public enum FACE_TYPE
	{
		NONE,
		EYE,
		MOUTH,
	}
	public const int MIN_PART_NOM = 1;
	public const int MAX_PART_NOM = 3;

    public bool isEyeBlink = true;
    public bool isLipSynk = true;

	public string fileNameFormat = string.Empty;

	public int faceAnimSpeed = 200;
	public int faceAnimInterval = 200;

	public FACE_TYPE faceType;
	public int charaActorId { get; private set; }
	public int charaFaceType { get; private set; }
    public Sprite baseSprite { get; private set; }

    private SpriteAtlas faceDiffSpriteAtlas;

	private System.Action< Sprite >  setSprite;
    
	private TimeMeasurement time = new TimeMeasurement();

	private int currentIdx;

	void Update()
	{
	}

	public void Init( Action<Sprite> setSprite, SpriteAtlas faceDiffSpriteAtlas, int charaActorId, int faceType = 0, System.Action endCallback = null) {

        // Calling again with the same actor and face type keeps the loaded parts and the callback
        // unchanged.
        if(this.charaActorId == charaActorId && this.charaFaceType == faceType)
        {
            return;
        }

		this.setSprite = setSprite;

		UtilComponent.SetActive(this.gameObject, false);
		UtilComponent.SetActive(texFaceAnim.gameObject, false);
		
		this.faceDiffSpriteAtlas = faceDiffSpriteAtlas;

        this.charaActorId = charaActorId;
		this.charaFaceType = faceType; 
        
        this.faceAnimPartList = new List<Sprite>();
        var data = Cache.mst.GetCharaFaceData(charaActorId, faceType);
        // The switch uses the inspector's FACE_TYPE field, not the integer faceType argument,
        // which only selects the face data and the sprite names.
        switch (this.faceType) {
			
		case FACE_TYPE.EYE:
            faceAnimSpeed = data.eyeBlinkSpeed;
			faceAnimInterval = data.eyeBlinkInterval;
            isEyeBlink = data.isEyeBlink;
			break;

		case FACE_TYPE.MOUTH:
			faceAnimSpeed = data.lipSyncSpeed;
            isLipSynk = data.isLipSync;
			break;
			
		case FACE_TYPE.NONE:
		default:
			break;
		}
        // pre load
        LoadFileImage();
    }

	void LoadFileImage()
	{
		baseSprite = null;

        if (faceAnimPartList.Count > 0)
        {
            // base spriteが有るのにanimationspriteがないCaseがある・・・
            ResetPartList();
        }

        int maxCount = MAX_PART_NOM;

        // If either flag is off, only part 1 is loaded, which gives a still face.
        if (!isEyeBlink || !isLipSynk)
        {
            maxCount = MIN_PART_NOM;
        }
		
        for (int i = MIN_PART_NOM; i <= maxCount; i++)
		{
            var sFileName = string.Format(fileNameFormat, charaFaceType, i);

            var sprite = this.faceDiffSpriteAtlas.GetSprite(sFileName);

            if (sprite != null) {
				faceAnimPartList.Add (sprite);
			}else{
                // Spriteが存在しない
				
				AppDebug.LogError( $"FileNotFoundException:{charaActorId},{charaFaceType},{sFileName}" ,"Develop");
			}
		}
		
        // 1パーツ以上存在しないと正常なファイルうまれていない
		bool isBase = faceAnimPartList.Count > 1;
		bool isAnim = faceAnimPartList.Count > 0;
		if (isBase)
		{
			texFaceAnim.sprite = faceAnimPartList[0];
            // Part 2 is appended again as a closing frame, so three loaded parts play as 1, 2, 3,
            // 2.
            faceAnimPartList.Add(faceAnimPartList[1]);
		}else{
			texFaceAnim.sprite = null;
		}
		if (isAnim)
		{
			baseSprite = faceAnimPartList[0];
		}

		UpdateSprite(baseSprite);
		UtilComponent.SetActive(texBaseFace, false);

        // When no part was found, loading retries with face type 1; at type 1 the recursion stops.
        if (!isAnim && charaFaceType != 1)
        {
            this.charaFaceType = 1;
            this.LoadFileImage();
        }
	}

	/// <summary>
	/// Play this instance.
	/// </summary>
	public void Play()
	{
        // Both flags must be on; otherwise the coroutine never steps through the parts.
        if(!isEyeBlink || !isLipSynk)
        {
            return;
        }

		isPlayAnim = true;
	}

	/// <summary>
	/// Stop this instance.
	/// </summary>
	public void Stop()
	{
		isPlayAnim = false;
		UpdateSprite(baseSprite);
	}

	/// <summary>
	/// Pause this instance.
	/// </summary>
	public void Pause()
	{
		isPlayAnim = false;
		
		UpdateSprite(baseSprite);
	}

	public void ResetPartList()
	{
		faceAnimPartList.Clear();
	}
	
	override public void OnEnable()
	{
		StartCoroutine(FaceAnimation());
		base.OnEnable();
	}

	IEnumerator FaceAnimation()
	{
		UpdateSprite(baseSprite);

        while (true) {
            if (this.faceAnimPartList == null || this.faceAnimPartList.Count < 1) {
                yield return null;
            }

            // The wait is shortened by the time the parts take, so a cycle lasts about
            // faceAnimInterval milliseconds. For example, interval 3000, speed 100 and 4 parts
            // give a 2600 ms wait, then 100 ms for each part.
            int interval = this.faceAnimInterval - this.faceAnimSpeed * this.faceAnimPartList.Count;

            yield return new WaitForSeconds(interval / 1000.0f);
            // パーツの稼働
            this.currentIdx = 0;
            while (this.currentIdx < this.faceAnimPartList.Count) {
                // Stopping mid-cycle breaks out here, and the base sprite is restored after the
                // loop.
                if (!isPlayAnim) {
                    break;
                }
                Sprite texPart = this.faceAnimPartList[this.currentIdx];
                UpdateSprite(texPart);
                if (this.faceAnimSpeed > 0) {
                    yield return new WaitForSeconds(this.faceAnimSpeed / 1000.0f);
                } else {
                    yield return null;
                }
                this.currentIdx++;
            }
            UpdateSprite(baseSprite);
        }
    }
	
	void UpdateSprite(Sprite sprite)
	{
		if (this.setSprite != null)
		{
			this.setSprite(sprite);
		}
	}
}
