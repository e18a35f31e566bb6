/*
 * Animates one ring light's highlight sprite. touch makes it flash and fade out, sbark makes it
 * blink for 30 frames and then breathe, and longShine breathes from the start. Update applies the
 * chosen effect each frame.
 */
using UnityEngine;

namespace Game45 {
  public class SingleFrame : MonoBehaviour {
      public UISprite slight;
      public UISprite icon;
      
      public int animateType = 0;//0nothing 1touch 2small 3breath
      private int counter;
      private float temp;

      void Start()
      {
          slight.alpha = 0f;
          // The icon is already assigned when this runs, because OutFrame calls setIcon right
          // after creating the frame. Only "bonus8" frames are raised to depth 52.
          if( icon.spriteName.Equals("bonus8") )
              icon.depth = 52;
      }

      void Update()
      {
          if( animateType == 1 ){
              // Alpha fades by 6% per frame from 1 and falls below 0.01 after 75 frames.
              slight.alpha *= 0.94f;
              if( slight.alpha < 0.01){
                  slight.alpha = 0;
                  animateType = 0;
              }
          }
          else if( animateType == 2 ) {
              // Alpha alternates 1 and 0 each frame for 30 frames, then switches to breathing. In
              // breathing, alpha follows sin(temp) with temp rising 0.5 per frame, a period of
              // about 12.6 frames.
              if( counter % 2 == 0 )
                  slight.alpha = 1f;
              else
                  slight.alpha = 0f;
              counter ++;
              if( counter == 30 ){
                  slight.alpha = 0;
                  animateType = 3;
              }
          }
          else if( animateType == 3 ){
              temp += 0.5f;
              slight.alpha = Mathf.Sin(temp);
          }
      }

      public void touch()
      {
          slight.alpha = 1f;
          animateType = 1;
      }

      public void sbark()
      {
          counter = 0;
          slight.alpha = 1f;
          animateType = 2;
      }

      public void setIcon(string name)
      {
          icon.spriteName = name;
      }

      public void longShine()
      {
          counter = 0;
          slight.alpha = 0;
          temp = 0f;
          animateType = 3;
      }

  }
}
