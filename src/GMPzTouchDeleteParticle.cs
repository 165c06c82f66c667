/*
 * Sets the textures on two particle renderers from arrays chosen by an id, and deactivates its
 * GameObject three seconds after it is shown.
 */
using UnityEngine;

public class GMPzTouchDeleteParticle : PrefabBehaviour
{
    [SerializeField] Renderer renderer1Particle;
    [SerializeField] Renderer renderer2Particle;
    [SerializeField] Texture[] particleTexture1Array;
    [SerializeField] Texture[] particleTexture2Array;

	private float timer = 0;
    
    /// <summary>
    /// Ids start at 1, so id 1 uses the first texture. Setting the texture on sharedMaterial
    /// changes every renderer that shares that material.
    /// </summary>
    public void Init(int id)
    {
	    int _id = id - 1;
	    renderer1Particle.sharedMaterial.SetTexture ("_MainTex", particleTexture1Array [_id]);
	    renderer2Particle.sharedMaterial.SetTexture ("_MainTex", particleTexture2Array [_id]);
	}

	void Update()
	{
		timer += Time.deltaTime;
		if (timer > 3.0f)
		{
			// The timer is reset when the object hides, so each reactivation runs a full three
			// seconds.
			timer = 0;		
			gameObject.SetActive(false);
		}
	}
}
