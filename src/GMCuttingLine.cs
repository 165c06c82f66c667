/*
 * Keeps a set of GMCutInImage halves and a line image in step with one slash, given as a point and
 * a direction in this object's local space. On each LateUpdate and on inspector edits, UpdateSlash
 * maps the slash into every image's local space and passes it on. The negative list gets the
 * direction reversed so it keeps the other side. It then lays imgLine along the cut across a fixed
 * ±640 by ±360 area.
 */
using UnityEngine;
using UnityEngine.UI;


public class GMCuttingLine : MonoBehaviour
{
	[SerializeField] GMCutInImage[] listPositive;
	[SerializeField] GMCutInImage[] listNegative;
	[SerializeField] Image imgLine;

	[SerializeField] Vector2 slashPoint = new Vector2();
	[SerializeField] Vector2 slashDir = new Vector2();

	public void SetSlash(Vector2 p0, Vector2 v0)
	{
		slashPoint = p0;
		slashDir = v0;
	}

	void UpdateSlash()
	{
		Vector4 p = slashPoint;
		Vector3 v = slashDir;
		// Setting w = 1 lets the point take the matrix's translation. The direction, converted to
		// a Vector4 with w = 0, is only turned and scaled.
		p.w = 1f;
		Vector4 p_worldSpace = transform.localToWorldMatrix * p;
		Vector3 v_worldSpace = transform.localToWorldMatrix * v;

		//正と負を両方見るので…

		if(listPositive != null && listPositive.Length > 0)
		{
			foreach(GMCutInImage cutInImage in listPositive)
			{
				if(cutInImage == null) continue;

				//ローカル空間に戻す
				Vector2 p0 = cutInImage.transform.worldToLocalMatrix * p_worldSpace;
				Vector2 v0 = cutInImage.transform.worldToLocalMatrix * v_worldSpace;

				cutInImage.SetSlash(p0, v0);
			}
		}

		if(listNegative != null && listNegative.Length > 0)
		{
			foreach(GMCutInImage cutInImage in listNegative)
			{
				if(cutInImage == null) continue;

				//ローカル空間に戻す
				Vector2 p0 = cutInImage.transform.worldToLocalMatrix * p_worldSpace;
				Vector2 v0 = cutInImage.transform.worldToLocalMatrix * v_worldSpace;
				v0 = -v0;	//反転

				cutInImage.SetSlash(p0, v0);
			}
		}

		Vector2 size = new Vector2(640, 360);
		Vector2 cross_vec = new Vector2(-slashDir.y, slashDir.x).normalized;

		//表示対象かどうか調査するために、
		//内側にあるか外側にあるかを調査
		int intr = 0;
		for(int y = 0; y < 2; y++)
		{
			float signy = y == 0 ? -size.y : size.y;
			for(int x = 0; x < 2; x++)
			{
				float signx = x == 0 ? -size.x : size.x;
				Vector2 corner = new Vector2(signx, signy);
				Vector2 v1 = corner - slashPoint;
				float dot = Vector2.Dot(slashDir, v1);
				if(dot <= 0f) continue;

				intr++;
			}
		}

		// intr counts the corners ahead of the line, and 0 or 4 means the line misses the area, so
		// the line image is hidden.
		if(intr == 0 || intr == 4)
		{
			//表示対象ではない
			imgLine.transform.localScale = Vector3.zero;
			return;
		}

		imgLine.transform.localScale = Vector3.one;

		float crossx = Mathf.Abs(cross_vec.x);
		float crossy = Mathf.Abs(cross_vec.y);

		Vector2 p1 = new Vector2();
		Vector2 p2 = new Vector2();
		//どっち側に構えるかで、
		//一番に当たりそうな対政を見つける
		if(crossx >= crossy)
		{
			p1 = calcXline(cross_vec, size, slashPoint, 1f);
			p2 = calcXline(cross_vec, size, slashPoint, -1f);
		}
		else
		{
			p1 = calcYline(cross_vec, size, slashPoint, 1f);
			p2 = calcYline(cross_vec, size, slashPoint, -1f);
		}

		Vector2 p_sp = (p1 + p2)/2f;
		
		//とりあえず、スケール補正前に角度を取る
		float ang = Mathf.Acos(cross_vec.x);
		if(cross_vec.y < 0f) ang = -ang;
		float qw = Mathf.Cos(ang/2f);
		float qz = Mathf.Sin(ang/2f);
		Quaternion qt = new Quaternion(0f, 0f, qz, qw);

		//スケールを適当に補正する
		float dist = Vector2.Distance(p1, p2);
		float imgSizX = imgLine.rectTransform.sizeDelta.x;
		// The scale stretches the image to the distance between the two edge points; for example,
		// 1280 across a 640-wide image gives 2.
		float w = dist / imgSizX;

		imgLine.transform.localPosition			= p_sp;
		imgLine.transform.localRotation			= qt;
		imgLine.transform.localScale			= new Vector3(w, 1f, 1f);
	}

	private Vector2 calcXline(Vector2 vl, Vector2 siz, Vector2 p0, float sign)
	{
		float x = siz.x * sign;
		float y = vl.y*(x - p0.x)/vl.x + p0.y;
		float a = Mathf.Abs(y);
		if(a <= siz.y) return new Vector2(x, y);

		sign = a == 0f ? 1f : y/a;
		return calcYline(vl, siz, p0, sign);
	}

	private Vector2 calcYline(Vector2 vl, Vector2 siz, Vector2 p0, float sign)
	{
		float y = siz.y * sign;
		float x = vl.x*(y - p0.y)/vl.y + p0.x;
		float a = Mathf.Abs(x);
		if(a <= siz.x) return new Vector2(x, y);

		sign = a == 0f ? 1f : x/a;
		return calcXline(vl, siz, p0, sign);
	}

	void Start()
	{
	}

	void Update()
	{
	}

	void LateUpdate()
	{
		UpdateSlash();
	}

	void OnValidate()
	{
		UpdateSlash();
	}
}
