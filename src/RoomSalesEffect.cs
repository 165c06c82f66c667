/*
 * Drives the sales effect particles. PlayParticle activates and restarts both the shot and
 * background particle sets. StopParticle turns off looping on the background set only, so those
 * emitters end after their current cycle rather than being cut off.
 */
using DG.Tweening;
using UnityEngine;

/// <remarks>
/// ルーム売上演出のエフェクト
/// </remarks>
public class RoomSalesEffect : ContentsBehaviour {

	[SerializeField]
	private ParticleSystem[] shotParticles = default;
	[SerializeField]
	private ParticleSystem[] bgParticles = default;

	public void PlayParticle() {
        for ( var i = 0; i < this.shotParticles.Length; i++ ) {
            UtilComponent.SetActive(this.shotParticles[ i ].gameObject, true);
            // Simulate with restart set rewinds the system and its children to time zero before
            // Play, so each run starts from a fresh state.
            this.shotParticles[ i ].Simulate(0f, true, true); // 一口目の描画がおかしくならないように
            this.shotParticles[ i ].Play();
        }
        for (var i = 0; i < this.bgParticles.Length; i++)
        {
            UtilComponent.SetActive(this.bgParticles[i].gameObject, true);
            this.bgParticles[i].Simulate(0f, true, true); // 一口目の描画がおかしくならないように
            this.bgParticles[i].Play();
        }
    }

    public void StopParticle()
    {
        for ( int i = 0; i < this.bgParticles.Length; i++ ) {
            // The shot particles are left untouched here.
            this.bgParticles[ i ].loop = false;
        }
    }
}
