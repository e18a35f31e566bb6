/*
 * Shows and animates the prompt sprites of a card game's message layer. initMessageShower takes
 * sprites from the Game18Main hierarchy, moves them under this object and hides them. The toState
 * methods choose which prompts are visible and set m_iCurrentState. Every toState method except
 * toStateContinueWL first calls reset, which hides everything and sets m_iCount to 120. tick then
 * animates the current state one step per processed call, blinking Bet/Reveal or flashing Win and
 * Game Over. initMessageShower must run before any other member, because they all use the sprites
 * and m_mother it assigns.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game18 {
  public class CMessageShower : MonoBehaviour {
      public Game18Main m_mother;
      /// <summary>
      /// Frame counter for the WIN and Game Over timelines. reset sets it to 120, and tick adds one
      /// per processed call while in state 3 or 4.
      /// </summary>
      public int m_iCount;
      public int m_iCurrentState;//0:None 1:Bet 2:Reserve 3:WIN 4:Game Over 5:Give Up 6:Choose Big or Small 7:Bet Any Key
      /// <summary>
      /// Set true in initMessageShower. While false, tick still advances m_iBetState in state 1 but
      /// no longer switches m_Bet or m_Reveal.
      /// </summary>
      public bool m_bFirstShowBet;

      private int m_iBetState;//0..11
      private int m_iState7Count;

      /// <summary>
      /// Each of these three flags flips on every call that reaches it, so each one halves the rate
      /// of the code after it. They keep their phase across state changes.
      /// </summary>
      private bool m_bHalfSpeed;
      private bool m_bQuardSpeed;
      private bool m_bQqSpeed;
      private bool m_bHalfHalf;

      public GameObject m_tmpMessage;

      public GameObject m_word;
      public UISprite m_GameOver;
      public UISprite m_Win;
      public UISprite m_BigCard;
      public UISprite m_SmallCard;
      public UISprite m_FrontSixCard;
      public UISprite m_Bet;
      public UISprite m_Reveal;
      public UISprite m_Reserve;
      public UISprite m_Rate;
      public UISprite m_GiveUp;
      public List<UISprite> m_aryScene;

      public UITexture nWord;
      public UITexture Word;
      public Texture[] m_aryNWord;
      public Texture[] m_aryWord;

      public GameObject m_prefabWord;
      public bool bFirst;

      public void initMessageShower( GameObject game18Main ) {
          // GetComponentInChildren also searches the passed object itself, so Game18Main may sit
          // on it or on any child.
          m_mother = game18Main.GetComponentInChildren<Game18Main>();

          m_aryScene = new System.Collections.Generic.List<UISprite>();

          // Index i holds the sprite "Main/SprTime(i+1)", so stage n maps to list index n-1. A
          // missing path makes Find return null, and GetComponent then throws.
          for( int i = 0 ; i < 3 ; i++ ) {
            UISprite sp = m_mother.gameObject.transform.Find( "Main/SprTime" + ( i + 1 ) ).GetComponent<UISprite>();
            // Setting transform.parent keeps the world position, so the scene sprites stay where
            // they were, and only their scale is forced back to 1.
            sp.transform.parent = gameObject.transform;
            sp.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
            sp.spriteName = i.ToString();
            sp.gameObject.SetActive( false );
            sp.depth = 7;
            m_aryScene.Add( sp );
          }

          // Unlike the scene sprites, each prompt gets a fixed local position under this object.
          // Depth 7 draws it below the word textures at depths 8 and 9.
          m_GameOver = m_mother.gameObject.transform.Find( "Main/SprGameOver" ).GetComponent<UISprite>();
          m_GameOver.transform.parent = gameObject.transform;
          m_GameOver.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
          m_GameOver.transform.localPosition = new Vector3( 0.0f, -45.0f, 0.0f );
          m_GameOver.gameObject.SetActive( false );
          m_GameOver.depth = 7;

          m_Win = m_mother.gameObject.transform.Find( "Main/SprWin" ).GetComponent<UISprite>();
          m_Win.transform.parent = gameObject.transform;
          m_Win.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
          m_Win.transform.localPosition = new Vector3( 0.0f, -45.0f, 0.0f );
          m_Win.gameObject.SetActive( false );
          m_Win.depth = 7;

          m_BigCard = m_mother.gameObject.transform.Find( "Main/SprBigCard" ).GetComponent<UISprite>();
          m_BigCard.transform.parent = gameObject.transform;
          m_BigCard.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
          m_BigCard.transform.localPosition = new Vector3( -376, 73, 0 );
          m_BigCard.gameObject.SetActive( false );
          m_BigCard.depth = 7;
          m_SmallCard = m_mother.gameObject.transform.Find( "Main/SprSmallCard" ).GetComponent<UISprite>();
          m_SmallCard.transform.parent = gameObject.transform;
          m_SmallCard.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
          m_SmallCard.transform.localPosition = new Vector3( -376f, 73.0f, 0.0f );
          m_SmallCard.gameObject.SetActive( false );
          m_SmallCard.depth = 7;
          m_FrontSixCard = m_mother.gameObject.transform.Find( "Main/SprFrontSixCard" ).GetComponent<UISprite>();
          m_FrontSixCard.transform.parent = gameObject.transform;
          m_FrontSixCard.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
          m_FrontSixCard.transform.localPosition = new Vector3( 383.0f, -102.0f, 0.0f );
          m_FrontSixCard.gameObject.SetActive( false );
          m_FrontSixCard.depth = 7;
          m_Bet = m_mother.gameObject.transform.Find( "Main/SprBet" ).GetComponent<UISprite>();
          m_Bet.transform.parent = gameObject.transform;
          m_Bet.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
          m_Bet.transform.localPosition = new Vector3( 0.0f, -76.0f, 0.0f );
          m_Bet.gameObject.SetActive( false );
          m_Bet.depth = 7;
          m_Reveal = m_mother.gameObject.transform.Find( "Main/SprReveal" ).GetComponent<UISprite>();
          m_Reveal.transform.parent = gameObject.transform;
          m_Reveal.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
          m_Reveal.transform.localPosition = new Vector3( 0.0f, -76.0f, 0.0f );
          m_Reveal.gameObject.SetActive( false );
          m_Reveal.depth = 7;
          m_Reserve = m_mother.gameObject.transform.Find( "Main/SprReserve" ).GetComponent<UISprite>();
          m_Reserve.transform.parent = gameObject.transform;
          m_Reserve.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
          m_Reserve.transform.localPosition = new Vector3( 0.0f, 37.0f, 0.0f );
          m_Reserve.gameObject.SetActive( false );
          m_Reserve.depth = 7;
          m_Rate = m_mother.gameObject.transform.Find( "Main/chooseBigOrSmall/SprRate" ).GetComponent<UISprite>();
          m_Rate.transform.parent = gameObject.transform;
          m_Rate.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
          m_Rate.transform.localPosition = new Vector3( 12.0f, -56.0f, 0.0f );
          m_Rate.gameObject.SetActive( false );
          m_Rate.depth = 7;
          m_GiveUp = m_mother.gameObject.transform.Find( "Main/SprGiveUp" ).GetComponent<UISprite>();
          m_GiveUp.transform.parent = gameObject.transform;
          m_GiveUp.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
          m_GiveUp.transform.localPosition = new Vector3( 12.0f, -56f, 0.0f );
          m_GiveUp.gameObject.SetActive( false );
          m_GiveUp.depth = 7;
          m_iCurrentState = 0;
          m_bFirstShowBet = true;
          // m_prefabWord must be assigned beforehand. nWord is the first UITexture found under the
          // instance, and Word is its child "word01", which is drawn above nWord.
          m_word = Instantiate( m_prefabWord );
          m_word.transform.parent = gameObject.transform;
          m_word.transform.localScale = new Vector3( 1, 1, 1 );
          m_word.transform.localPosition = new Vector3( 0, 0, 0 );
          nWord = m_word.GetComponentInChildren<UITexture>();
          nWord.depth = 8;
          Word = m_word.transform.Find( "word01" ).GetComponent<UITexture>();
          Word.depth = 9;
          // Index 2 is loaded as a default, so both texture arrays need at least three entries.
          // The overlay stays hidden until toStateWinBigBounty.
          nWord.mainTexture = m_aryNWord[ 2 ];
          nWord.MakePixelPerfect();
          Word.mainTexture = m_aryWord[ 2 ];
          Word.MakePixelPerfect();
          m_word.gameObject.SetActive( false );
      }

      //0=none 1=3、2=3:6 3=3:6:9 
      public void setScene( int iscene ) {
          if( iscene == 0 ) {
              m_aryScene[ 0 ].gameObject.SetActive( false );
              m_aryScene[ 1 ].gameObject.SetActive( false );
              m_aryScene[ 2 ].gameObject.SetActive( false );
          } else {
              // Only activates sprites, so setScene(1) after setScene(3) leaves sprites 2 and 3
              // shown. Any value above 3 indexes past the three-element list and throws.
              for( int i = 0 ; i < iscene ; i++ ) {
                  m_aryScene[ i ].gameObject.SetActive( true );
              }
          }
      }

      public void toStateNone() {
          m_iCurrentState = 0;
          reset();
      }

      /// <summary>
      /// Clears m_iBetState so the Bet/Reveal blink in tick starts at the beginning of its 12-step
      /// cycle.
      /// </summary>
      public void toStateBetFirst() {
          m_iBetState = 0;
          m_iCurrentState = 0;
          reset();
          // m_iCurrentStage sets how many stage sprites appear and must not exceed 3.
          for( int i = 0 ; i < m_mother.m_iCurrentStage ; i++ ) {
              if( !m_aryScene[ i ].isVisible ) {
                  m_aryScene[ i ].gameObject.SetActive( true );
              }
          }
          if( !m_Bet.isVisible ) {
              m_Bet.gameObject.SetActive( true );
          }
          if( !m_Reveal.isVisible ) {
              m_Reveal.gameObject.SetActive( true );
          }
          m_Bet.gameObject.SetActive( false );
          m_Reveal.gameObject.SetActive( false );
          // Set last, because reset forces the state to 0.
          m_iCurrentState = 1;
      }
      /// <summary>
      /// Shows only the stage sprites and leaves the state at 0, so tick does nothing here.
      /// </summary>
      public void toStateOpeningCard() {
          m_iCurrentState = 0;
          reset();
          for( int i = 0 ; i < m_mother.m_iCurrentStage ; i++ ) {
              if( !m_aryScene[ i ].isVisible ) {
                  m_aryScene[ i ].gameObject.SetActive( true );
              }
          }
      }
      public void toStateSelectReserve() {
          m_iCurrentState = 0;
          reset();
          for( int i = 0 ; i < m_mother.m_iCurrentStage ; i++ ) {
              if( !m_aryScene[ i ].isVisible ) {
                  m_aryScene[ i ].gameObject.SetActive( true );
              }
          }

          if( !m_Reserve.isVisible ) {
              m_Reserve.gameObject.SetActive( true );
          }
          m_iCurrentState = 2;
      }
      /// <summary>
      /// Shows the give-up prompt and enters state 5, which tick throttles like the bet state.
      /// </summary>
      public void toStateChargeOrNot() {
          m_iCurrentState = 0;
          reset();
          for( int i = 0 ; i < m_mother.m_iCurrentStage ; i++ ) {
              if( !m_aryScene[ i ].isVisible ) {
                  m_aryScene[ i ].gameObject.SetActive( true );
              }
          }
          if( !m_GiveUp.isVisible ) {
              m_GiveUp.gameObject.SetActive( true );
          }
          m_iCurrentState = 5;
      }

      /// <summary>
      /// State 6 has no animation in tick. The two sprites stay as shown until the next reset.
      /// </summary>
      public void toStateCharge() {
          m_iCurrentState = 0;
          reset();
          if( !m_FrontSixCard.isVisible ) {
              m_FrontSixCard.gameObject.SetActive( true );
          }
          if( !m_Rate.isVisible ) {
              m_Rate.gameObject.SetActive( true );
          }

          m_iCurrentState = 6;
      }
      //Show and active Result Big
      public void toStateChargeResultBig() {
          // reset hides m_Rate, so only the front card and the big result remain. The state stays
          // at 0.
          m_iCurrentState = 0;
          reset();
          if( !m_FrontSixCard.isVisible ) {
              m_FrontSixCard.gameObject.SetActive( true );
          }
          if( !m_BigCard.isVisible ) {
              m_BigCard.gameObject.SetActive( true );
          }
      }
      //Show and active Result Small
      public void toStateChargeResultSmall() {
          m_iCurrentState = 0;
          reset();
          if( !m_FrontSixCard.isVisible ) {
              m_FrontSixCard.gameObject.SetActive( true );
          }
          if( !m_SmallCard.isVisible ) {
              m_SmallCard.gameObject.SetActive( true );
          }
      }
      //Show and active Win Or Lose
      public void toStateContinueWL( bool haveWin ) {
          // Does not call reset. Sprites already on screen stay visible, and m_iCount keeps its
          // value, normally the 120 left by the last reset, which the WIN and Game Over timelines
          // count from.
          if( haveWin ) {
              m_mother.playSound( 10, false );
              if( !m_Win.isVisible ) {
                  m_Win.gameObject.SetActive( true );
              }
              m_iCurrentState = 3;
          } else {
              m_mother.playSound( 9, false );
              if( !m_GameOver.isVisible ) {
                  m_GameOver.gameObject.SetActive( true );
              }
              m_iCurrentState = 4;
          }
      }
      /// <summary>
      /// iprideLevel indexes both m_aryNWord and m_aryWord, so it must be valid for each. The word
      /// overlay is shown after reset, because reset hides it.
      /// </summary>
      public void toStateWinBigBounty( int iprideLevel ) {
          m_iCurrentState = 0;
          reset();

          for( int i = 0 ; i < m_mother.m_iCurrentStage ; i++ ) {
              if( !m_aryScene[ i ].isVisible ) {
                  m_aryScene[ i ].gameObject.SetActive( true );
              }
          }
          m_iState7Count = 0;
          m_word.gameObject.SetActive( true );
          nWord.mainTexture = m_aryNWord[ iprideLevel ];
          nWord.MakePixelPerfect();
          Word.mainTexture = m_aryWord[ iprideLevel ];
          Word.MakePixelPerfect();

          m_mother.playSound( 11, false );
      }

      public void tick() {
        // Only every second call does any work: the flag starts false, so the first call returns
        // and the second proceeds.
        m_bHalfSpeed = !m_bHalfSpeed;
        if( m_bHalfSpeed ) {
            return;
        }

        if( m_iCurrentState == 1 ) { //Bet
            // bCheck is tested on every processed call, before the extra throttling, and cleared
            // so the event check runs once per time it is set. In test mode the flag is only
            // cleared.
            if( m_mother.bCheck ) {
    if (!m_mother.getTestMode) { MissionAchieveNetwork.CheckEventStatus(); }
                m_mother.bCheck = false;
            }
            // Two more halvings mean the blink advances once per 8 tick calls. A full 12-step
            // cycle therefore takes 96 calls.
            m_bQuardSpeed = !m_bQuardSpeed;
            if( m_bQuardSpeed ) {
                return;
            }
            m_bQqSpeed = !m_bQqSpeed;
            if( m_bQqSpeed ) {
                return;
            }
            // Wraps the counter into the 0..11 cycle before it is read.
            if( m_iBetState >= 12 ) {
                m_iBetState = 0;
            }

            // Steps 0-2 show Bet, 3-5 show nothing, 6-8 show Reveal, and 9-11 show nothing.
            if( m_bFirstShowBet ) {
                if( m_iBetState < 3 ) {
                    m_Bet.gameObject.SetActive( true );
                    m_Reveal.gameObject.SetActive( false );
                } else if( m_iBetState < 6 ) {
                    m_Bet.gameObject.SetActive( false );
                    m_Reveal.gameObject.SetActive( false );
                } else if( m_iBetState < 9 ) {
                    m_Bet.gameObject.SetActive( false );
                    m_Reveal.gameObject.SetActive( true );
                } else {
                    m_Bet.gameObject.SetActive( false );
                    m_Reveal.gameObject.SetActive( false );
                }
            }
            m_iBetState++;
        } else if( m_iCurrentState == 2 ) { //Reserve
            // do nothing
        } else if( m_iCurrentState == 3 ) { //WIN
            // Starting from 120, Win shows at 121, hides at 124, shows at 127, hides at 130 and
            // shows at 133. flashPic is switched in step with it.
            if( m_iCount == 121 || m_iCount == 127 || m_iCount == 133 ) {
                m_Win.gameObject.SetActive( true );
                m_mother.flashPic( true );
            } else if( m_iCount == 124 || m_iCount == 130 ) {
                m_mother.flashPic( false );
                m_Win.gameObject.SetActive( false );
            } else if( m_iCount >= 151 ) {
                m_Win.gameObject.SetActive( false );
                m_iCurrentState = 0;
            }
            m_iCount++;
        } else if( m_iCurrentState == 4 ) { //Game Over
            // Game Over shows at 121, hides at 130 and shows again at 139. The state never leaves
            // 4, so it stays visible and m_iCount keeps counting.
            if( m_iCount == 121 || m_iCount == 139 ) {
                m_GameOver.gameObject.SetActive( true );
            } else if( m_iCount == 130 ) {
                m_GameOver.gameObject.SetActive( false );
            }
            m_iCount++;
        } else if( m_iCurrentState == 5 ) { //Give Up
            // Same two-stage throttle as the bet state, and it shares the same toggles, so the
            // phase carries over from state 1.
            m_bQuardSpeed = !m_bQuardSpeed;
            if( m_bQuardSpeed ) {
                return;
            }
            m_bQqSpeed = !m_bQqSpeed;
            if( m_bQqSpeed ) {
                return;
            }
            m_GiveUp.gameObject.SetActive( !m_GiveUp.isVisible );
            m_GiveUp.gameObject.SetActive( true );
        } else if( m_iCurrentState == 6 ) { //Charge
            // do nothing
        } else if( m_iCurrentState == 7 ) {
            // Counts processed ticks in state 7. toStateWinBigBounty resets it to 0.
            m_iState7Count++;
        }
    }

    /// <summary>
    /// Hides only the word overlay and leaves m_iCurrentState unchanged.
    /// </summary>
    public void closeWord() {
        m_word.gameObject.SetActive( false );
    }

    /// <summary>
    /// Hides every prompt and returns to state 0. Each toState method except toStateContinueWL
    /// calls it first, so every screen starts from a blank layer.
    /// </summary>
    public void reset() {
            m_iCurrentState = 0;
            // 120 is the baseline that the WIN (121..151) and Game Over (121..139) timelines in
            // tick are written against.
            m_iCount = 120;
             
            for( int i = 0 ; i < 3 ; i++ ) {
                m_aryScene[ i ].gameObject.SetActive( false );
            }

            if( m_GameOver.isVisible ) {
                m_GameOver.gameObject.SetActive( false );
            }
            if( m_Win.isVisible ) {
                m_Win.gameObject.SetActive( false );
            }
            if( m_BigCard.isVisible ) {
                m_BigCard.gameObject.SetActive( false );
            }
            if( m_SmallCard.isVisible ) {
                m_SmallCard.gameObject.SetActive( false );
            }
            if( m_FrontSixCard.isVisible ) {
                m_FrontSixCard.gameObject.SetActive( false );
            }
            if( m_Bet.isVisible ) {
                m_Bet.gameObject.SetActive( false );
            }
            if( m_Reveal.isVisible ) {
                m_Reveal.gameObject.SetActive( false );
            }
            if( m_Reserve.isVisible ) {
                m_Reserve.gameObject.SetActive( false );
            }
            if( m_Rate.isVisible ) {
                m_Rate.gameObject.SetActive( false );
            }
            if( m_GiveUp.isVisible ) {
                m_GiveUp.gameObject.SetActive( false );
            }
        // The word overlay is hidden unconditionally, without the isVisible check used for the
        // sprites.
        m_word.gameObject.SetActive( false );
        }

  }
}
