/*
 * Plays the game's full-screen message sequences: a sliding "game over" or "bonus game" banner
 * covered and uncovered by a SceneChange transition, and a timed score display with a sound. Each
 * show method resets a shared frame counter and selects an animation mode. Update then advances
 * that mode by one step per frame until it returns to idle. It also forwards arrow effects to
 * CArrowEffectMgr and swaps the render target's texture and shader.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Game45
{
	public class MessageShower : MonoBehaviour {
		public UISprite bonusGgameMessage ;
		public UISprite gameOverMessage ;
		public SceneChange shader ;
		public ShowScoreMgr score ;

		/// <summary>
		/// Plays the arrow effect on all 19 indices, 0 through 18, and keeps the render target
		/// hidden until an effect finishes.
		/// </summary>
		void Start(){
			disableAll();
			List<int> arrowporsiton = new List<int> ();
			for (int i = 0; i < 19; i++) {
				arrowporsiton.Add (i);
			}
			m_bFirstTime = true;
			NGUITools.SetActive( renderTarget.gameObject, false ) ;
			m_ArrowEffect.PlayEffect (ref arrowporsiton);
		}
			
		public CArrowEffectMgr m_ArrowEffect ;
		public UITexture renderTarget;
		public UISprite frame ;
		
		bool m_bFirstTime = false ;
		/// <summary>
		/// animateType 0 is idle, 2 is game over, 3 is bonus game and 4 is score. Timings count
		/// Update calls, so they are in frames, not seconds.
		/// </summary>
		void Update(){
			if (this.animateType == 0) {
				return;
			}else if (animateType == 2) {
				if( this.counter == 0 ){
					this.gameOverMessage.gameObject.SetActive (true);
				}else if( this.counter < 15 ){
					this.tempLocation.x -= 64 ;
					this.gameOverMessage.gameObject.transform.localPosition = this.tempLocation;
				}else if( this.counter == 16 ){
					this.tempLocation.x = 0 ;
					this.gameOverMessage.gameObject.transform.localPosition = this.tempLocation;
				}else if( this.counter == 31 ){
					this.shader.gameObject.SetActive (true);
					this.shader.close();
				}else if( this.counter == 53 ){
					// The game-over sequence reveals the frame, while the bonus sequence hides it
					// at the same step.
					this.frame.gameObject.SetActive (true);
					this.gameOverMessage.gameObject.SetActive (false);

					this.shader.open();
				}else if( this.counter == 83 ){
					this.shader.gameObject.SetActive (false);
					animateType = 0 ;
				}
				counter ++ ;
			}else if (animateType == 3) {
				if( this.counter == 0 ){
					this.bonusGgameMessage.gameObject.SetActive (true);
				}else if( this.counter < 15 ){
					this.tempLocation.x -= 64 ;
					this.bonusGgameMessage.gameObject.transform.localPosition = this.tempLocation;
				}else if( this.counter == 16 ){
					this.tempLocation.x = 0 ;
					this.bonusGgameMessage.gameObject.transform.localPosition = this.tempLocation;
				}else if( this.counter == 31 ){
					this.shader.gameObject.SetActive (true);
					this.shader.close();
				}else if( this.counter == 53 ){

					this.frame.gameObject.SetActive (false);	
					this.bonusGgameMessage.gameObject.SetActive (false);
					this.shader.open();

				}else if( this.counter == 83 ){
					this.shader.gameObject.SetActive (false);
					animateType = 0 ;
				}
				counter ++ ;
			}else if (animateType == 4) {
				if( this.counter == 0 ){
					if (shift) {
						this.score.SetShowScore(this.destinationScore);
					}else{
						this.score.SetShowScore(this.destinationScore);
					}
					this.score.gameObject.SetActive (true);
					// The sound index depends on whether the bonus game is currently active in the
					// hierarchy.
					if(grandmom.bonusGame.gameObject.activeInHierarchy ){

						AudioSource audio = grandmom.playSound(0, false);
					}else{

						AudioSource audio = grandmom.playSound(14, false);
					}
				}else if( this.counter == 120 ){
					this.score.gameObject.SetActive (false);
					animateType = 0 ;
				}
				counter ++ ;
			}
		}
		public GameControler grandmom ;
		int animateType = 0;

		/// <summary>
		/// Overwrites counter and animateType, so any running sequence is abandoned and this one
		/// starts at frame 0 from x 960.
		/// </summary>
		public void showGameOver(){
			disableAll();
			this.tempLocation.x = 960 ;
			this.tempLocation.y = 0 ;
			this.gameOverMessage.gameObject.transform.localPosition = this.tempLocation;
			this.counter = 0 ;
			this.animateType = 2 ;
		}
		
		public void showBonusGame(){
			disableAll();
			this.tempLocation.x = 960 ;
			this.tempLocation.y = 0 ;
			this.bonusGgameMessage.gameObject.transform.localPosition = this.tempLocation;
			this.counter = 0 ;
			this.animateType = 3 ;
		}

		int counter = 0 ;
		long destinationScore = 0 ;
		bool shift = false ;
		/// <summary>
		/// A score of zero or less returns before anything changes, so any running animation
		/// continues.
		/// </summary>
		public void showScore(long score , bool ishift){
			if (score <= 0)
				return;
			
			this.shift = ishift;
			disableAll();
			this.destinationScore = score ;
			this.counter = 0 ;
			this.animateType = 4 ;
		}
		
		public void brow(List<int> fields ){
			
			m_ArrowEffect.PlayEffect (ref fields);
		}
		
		public void brow(int field ){

			m_ArrowEffect.PlayEffect (field);
		}
		
		/// <summary>
		/// The frame and render target are left as they are.
		/// </summary>
		private void disableAll(){
			bonusGgameMessage.gameObject.SetActive (false);
			gameOverMessage.gameObject.SetActive (false);
			shader.gameObject.SetActive (false);
			score.gameObject.SetActive (false);
		}
		
		Vector3 tempLocation = new Vector3();
		
		private void OnEffectCollision( int Index )
		{
		}
		
		private void OnEffectFinished( int Index )
		{
			// Only effects finishing while m_bFirstTime is set enable the render target, two
			// seconds later.
			if (m_bFirstTime) {
				StartCoroutine( ActiveRenderTargetDelayTime( 2.0f ) ) ;
			}
		}

		IEnumerator ActiveRenderTargetDelayTime( float Seconds ){
			yield return new WaitForSeconds( Seconds ) ;
			NGUITools.SetActive( renderTarget.gameObject, true ) ;

		}
		
		public Texture emptyTexture ;
		public Shader emptyShader ;
		/// <summary>
		/// Hides the render target and gives it the empty texture and shader. changeTo3DTarget
		/// reverses this with the render texture.
		/// </summary>
		public void changeToEmptyTarget()
		{
			this.renderTarget.gameObject.SetActive (false);
			this.renderTarget.mainTexture = emptyTexture;
			this.renderTarget.shader = emptyShader;
		}
		
		public RenderTexture  renderTexture ;
		public Shader renderShader;

		public void changeTo3DTarget()
		{
			this.renderTarget.gameObject.SetActive (true);
			this.renderTarget.mainTexture = renderTexture;
			this.renderTarget.shader = renderShader;
		}

	}
}
