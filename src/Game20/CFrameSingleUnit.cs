/*
 * Drives one animated tile made of a frame sprite and an icon sprite, with a dark overlay, an
 * explosion effect and a star effect attached to it. initFrameSingleUnit builds the children once.
 * The owning CFrameMachina then picks an animation through m_iAnimateType and calls tick once per
 * update to advance it. Each animation counts frames in m_iStep. When an animation ends it resets
 * m_iStep, sets the type back to 999 (idle, which no branch of tick handles) and usually reports
 * to the mother through jobDone or MissionWork.
 */
using UnityEngine;
using System.Collections;


namespace Game20 {

public class CFrameSingleUnit : MonoBehaviour {

// 約束座標
public int m_iFixWidth = 142;    // Frame 正規長
public int m_iFixHeight = 123;
/// <summary>
/// The half values are half of the frame size (71 = 142/2, 61.5 = 123/2) and are used as the pivot
/// when centring the sprites inside the unit.
/// </summary>
public int m_iHfixWidth = 71;    // Frame 正規長
public float m_iHfixHeight = 61.5f;


    private float m_fDimandDegree;      // 目標角度
    private float m_fCurrentRatial;     // 目前收縮比例

    private float m_fCurrentDegree;     // 目前總角度

    /// <summary>
    /// Any value that tick does not test, such as the 999 used throughout, leaves the unit idle.
    /// </summary>
    public int m_iAnimateType;      // 0 = normal ; 1 = shrink ; 2 =  expand ; 3 = 進場 ; 4 = 爆破消失 ; 5 = Super
    private int m_iCurrentColor;        // 0 = green ; 1 = blue ; 2 = yellow ; 3 = red
    private int m_iCurrentItem;
    /// <summary>
    /// Sprite frame index. It is added to ten times the colour or item, so colour 1 at state 3
    /// gives sprite name "13", and colour 0 at state 3 gives "03" through the extra "0" prefix.
    /// </summary>
    private int m_iRotatingState;       // 0 ~ 9
    private int m_iStep;                // 步驟

    /// <summary>
    /// Flipped on every tick so that the normal and explosion animations advance only on every
    /// second call.
    /// </summary>
    private bool m_bHalfSpeed;          // Half Speed Switch

    private bool m_bQuardSpeed;         // Quard Speed Switch

    public bool m_bAniStop;         //strop

    /// <summary>
    /// Queue of style numbers that the normal spin takes from its end while m_bAniStop is set, so
    /// the last element added is the first style shown.
    /// </summary>
    public System.Collections.ArrayList m_aryScenes;

    public GameObject m_FrameAni;       // Frame
    public GameObject m_ItemAni;        // 物件
    public GameObject m_ExplosionAni;   // Explosion 
    public GameObject m_StarAni;            //star

    public UISprite m_spriteFrame;      // 為了外面只是這個部件 .Enable = false
    public UISprite m_spriteIcon;

    public UISprite m_picDark;              // dark

    public GameObject m_prefabFrame0;       // prefab 物件 external
    public GameObject m_prefabIcon;
    public GameObject m_prefabExplosion;
    public GameObject m_prefabStar;
        

    CFrameMachina m_mother;




    /*********************************************************/

    public void initFrameSingleUnit(string name, CFrameMachina mother)
    {
        m_mother = mother;

        // 建立物件 Item ( Icon )     ----------------------------------------------
        m_ItemAni = Instantiate(m_prefabIcon);
        m_ItemAni.name = "IconAni";

        m_ItemAni.transform.parent = this.gameObject.transform;
        m_ItemAni.transform.localPosition = new Vector3(0, 0, 0);
        m_ItemAni.transform.localScale = new Vector3(1, 1, 1);

        m_spriteIcon = m_ItemAni.GetComponent<UISprite>();
        m_spriteIcon.spriteName = m_spriteIcon.atlas.spriteList[0].name;
        m_spriteIcon.depth = 2   ;

        // 建立框框 FrameAni   ----------------------------------------------
        m_FrameAni = Instantiate(m_prefabFrame0);
        m_FrameAni.name = "m_FrameAni";
        m_FrameAni.transform.parent = this.gameObject.transform;
        m_FrameAni.transform.localPosition = new Vector3(0, 0, 0);
        m_FrameAni.transform.localScale = new Vector3(1, 1, 1);

        m_spriteFrame = m_FrameAni.GetComponent<UISprite>();
        m_spriteFrame.depth = 2   ;

        //----------Dark 

        m_picDark = this.transform.root.Find("Game20Main/Frame/" +name+ "/Dark").GetComponent<UISprite>();
        m_picDark.transform.parent = this.gameObject.transform;
        m_picDark.transform.localPosition = new Vector3(0, 0, 0);
        m_picDark.transform.localScale = new Vector3(1, 1, 1);

        m_picDark.depth = 4;

        m_picDark.gameObject.SetActive(false);


        // 爆破動畫 ExplosionAni --------------------------------------------
        m_ExplosionAni = NGUITools.AddChild(this.gameObject, m_prefabExplosion);
        m_ExplosionAni.name = "m_ExplosionAni";

        m_ExplosionAni.transform.localScale = Vector3.one;

        Vector3 v = Vector3.zero;
        // The explosion's scale was just set to one, so this places it at (70.5, 61), which is the
        // unit centre less half its scale.
        v.x = m_iHfixWidth - m_ExplosionAni.transform.localScale.x * .5f;
        v.y = m_iHfixHeight - m_ExplosionAni.transform.localScale.y * .5f;

        m_ExplosionAni.transform.localPosition = v;


        // 配合 MakePixPerfect(); 的動作
        m_spriteFrame.spriteName = m_spriteFrame.atlas.spriteList[0].name;
        m_spriteIcon.spriteName = m_spriteIcon.atlas.spriteList[0].name;

        // Applies the default style (colour 0, item 0, state 0), giving sprite names "00", and
        // centres both sprites.
        setCurrentRotationStatus();

        //Star 動畫
        m_StarAni = NGUITools.AddChild(this.gameObject,m_prefabStar);
        m_StarAni.transform.localPosition= new Vector2(70f,64f);
        
       
        // 內部設計

        m_iAnimateType = 999;       // 停下來
        m_fCurrentRatial = 1;       // 放大 1 倍

        // Filled from outside before m_bAniStop is set, and drained by tick.
        m_aryScenes = new System.Collections.ArrayList(4);
    }
/**************************************************************/
    // 設定到初始化外觀
    public void setToInitialStatus() {

        m_iAnimateType = 999;       // 停下來

        //重設方框 與 目標：清除目前。。
        m_spriteFrame.spriteName = ( (m_iCurrentColor==0) ? "0" : string.Empty ) + (10 * m_iCurrentColor).ToString() ;
        // Shows rotation frame 0 of the current colour and item, for example "20" for colour 2.
        m_spriteIcon.spriteName = ( (m_iCurrentItem==0) ? "0" : string.Empty ) + (10 * m_iCurrentItem  ).ToString() ;
        // dark ?
        brighten();
        // star ?
        m_StarAni.transform.localPosition= new Vector2(70f,64f);
        NGUITools.SetActive(m_StarAni,false);
        NGUITools.SetActive(m_picDark.gameObject,false);
        NGUITools.SetActive(m_ExplosionAni,false);


        // 清除動作
        m_fCurrentRatial =1;       // 放大 1 倍
        setCurrentSize(m_fCurrentRatial);

        m_iStep = 0;
        
        m_iAnimateType = 999;       // 停下來
        // The unit ends at 0.76 scale, the same size the shrink animation reaches at step 6. The
        // earlier reset to 1 only matters for anything that reads the ratio in between.
        setCurrentSize(.76f);

    }

    // 設定新的 單位式樣
    public void setCurrentStyle(int style) {
        // Splits a style number into colour and item, with nine items per colour, so style 13
        // gives colour 1 and item 4.
        m_iCurrentColor = style/9;
        m_iCurrentItem = style%9;
    }


    // 依照目前設定改變各部位
    public void setCurrentRotationStatus() {
        // No ToString is needed here because string plus int concatenates, giving the same
        // two-digit name format as setToInitialStatus.
        m_spriteFrame.spriteName = ( (m_iCurrentColor==0) ? "0" : string.Empty ) + ((m_iRotatingState + 10 * m_iCurrentColor));
        m_spriteIcon.spriteName = ( (m_iCurrentItem==0) ? "0" : string.Empty ) + ((m_iRotatingState + 10 * m_iCurrentItem));

        m_spriteFrame.transform.localPosition= new Vector3(m_iHfixWidth-m_spriteFrame.transform.localScale.x/2,m_iHfixHeight-m_spriteFrame.transform.localScale.y/2,0);
        m_spriteIcon.transform.localPosition= new Vector3(m_iHfixWidth-m_spriteIcon.transform.localScale.x/2,m_iHfixHeight-m_spriteIcon.transform.localScale.y/2,0);

        // Resizes each sprite to its atlas image, which is why init first sets a valid sprite name
        // before calling this.
        m_spriteFrame.MakePixelPerfect();
        m_spriteIcon.MakePixelPerfect();
    }
    public void setCurrentSize(float ratial) {
        m_fCurrentRatial = ratial;
        m_spriteFrame.transform.localScale = new Vector3(ratial,ratial,1);
        m_spriteIcon.transform.localScale = new Vector3(ratial,ratial,1);

         // Keeps the sprites centred on the unit after rescaling, for example 71 - 0.38 = 70.62 at
         // 0.76 scale.
         m_spriteFrame.transform.localPosition= new Vector3(m_iHfixWidth-m_spriteFrame.transform.localScale.x/2,m_iHfixHeight-m_spriteFrame.transform.localScale.y/2,0);
        m_spriteIcon.transform.localPosition= new Vector3(m_iHfixWidth-m_spriteIcon.transform.localScale.x/2,m_iHfixHeight-m_spriteIcon.transform.localScale.y/2,0);
    }
    public void setCurrentDegree(float degree) {
        m_fCurrentDegree = degree;
        // The full angle stays in m_fCurrentDegree while only the remainder is applied, so 405
        // degrees is shown as 45.
        float rotation = degree%360;

        m_spriteIcon.transform.localRotation = Quaternion.Euler(0,0,rotation);
        m_spriteFrame.transform.localRotation = Quaternion.Euler(0,0,rotation);
    }
/***********************************************************/

    // 更改使用 Dark
    public void darken() {
        m_picDark.transform.localScale = Vector3.one;
        // Centres the overlay in the same way as the frame and icon, and half alpha lets the tile
        // show through.
        m_picDark.transform.localPosition= new Vector3(m_iHfixWidth-m_picDark.transform.localScale.x/2,m_iHfixHeight-m_picDark.transform.localScale.y/2,0);
        m_picDark.alpha = .5f; 
        m_picDark.gameObject.SetActive(true);
    }

    // 更改使用 亮
    public void brighten() {
        m_picDark.transform.localScale = Vector3.one;
        m_picDark.alpha =1;
        m_picDark.gameObject.SetActive(false);
    }


    public void setSprite(string str){
        m_spriteFrame.spriteName = str;
    }

    public void reSet() {
        m_FrameAni.transform.localScale = Vector3.one;
        m_ItemAni.transform.localScale = Vector3.one;
    }


    public void tick () {
        if (m_iAnimateType == 0) { // normal
            // With the half-speed gate a full ten-frame spin takes 20 ticks.
            m_bHalfSpeed = !m_bHalfSpeed;
            if( m_bHalfSpeed ) {
                m_iRotatingState++;
                if ( m_iRotatingState > 9 )
                    m_iRotatingState = 0;
                // The style changes halfway through the spin, at frame 5. It comes from the queue
                // when stopping, and otherwise is random between 0 and 26, which gives colours 0
                // to 2.
                if ( m_iRotatingState == 5 ) {
                    if (m_bAniStop == true) {
                        //加入暫存變數，當最後一次時先停止在給定值後刪除
                        setCurrentStyle( int.Parse( m_aryScenes[ m_aryScenes.Count - 1].ToString() ));
                        if ( m_aryScenes.Count > 0 ) {
                            m_aryScenes.RemoveAt( m_aryScenes.Count - 1) ;                
                        }                        
                    }                    
                    else {
                        setCurrentStyle( NGUITools.RandomRange(0,3*9-1) );
                    }
                }
                setCurrentRotationStatus();   // - spriteFrame
                // Stopping waits until the queue is empty and the spin is back on frame 0, so the
                // unit comes to rest on an unrotated sprite before telling the mother.
                if (m_bAniStop == true) {
                    if(m_aryScenes.Count == 0 && m_iRotatingState == 0 ) { 
                        m_iStep = 0;
                        m_iAnimateType = 999;

                        m_mother.jobDone();  // job done 返回 遊戲本體 說明工作完成   
                }
            }
                }
        }

        else  if (m_iAnimateType == 1) { // shrink
            m_iStep++;
            // Scale goes 0.96, 0.92 and so on down to 0.76 at step 6, where the mother is told
            // with code 2.
            setCurrentSize( 1 - (m_iStep / 25f ) );
            if (m_iStep == 6) {
                m_iStep = 0;
                m_mother.MissionWork(2);
                m_iAnimateType = 999;

            }
        }

        else  if (m_iAnimateType == 2) { // expand
            m_iStep++;
            // Steps 1 to 5 give 0.84 to 1.0. Step 6 would give 1.04 but is snapped back to 1.
            setCurrentSize( .8f + ((m_iStep) / 25f ) );  // .8 ~ 1
            if (m_iStep == 6) {
                setCurrentSize(1);
                m_iStep = 0;
                m_iAnimateType = 999;
            }
        }

        else  if (m_iAnimateType == 3) { // 進場
            m_iStep++;
            // The first step shows frame 0 of the new style at zero size. Each later step grows
            // the unit and turns it by 45 degrees.
            if (m_iStep == 1) {
                // 指示外觀
                m_spriteFrame.spriteName = ( (m_iCurrentColor==0) ? "0" : string.Empty ) + (10 * m_iCurrentColor).ToString() ;
                m_spriteIcon.spriteName = ( (m_iCurrentItem==0) ? "0" : string.Empty ) + (10 * m_iCurrentItem  ).ToString() ;

                // 方向
                setCurrentSize(0);
                setCurrentDegree(0);
            } else {
                // The growth per tick rises with the step, so the ratio totals (2+3+…+n)/1024. It
                // first passes 1 at step 45 (1034/1024), where it is clamped and code 11 is
                // reported.
                m_fCurrentRatial = m_fCurrentRatial+( (float)m_iStep / 1024 );
                m_fCurrentDegree += 45;
                if ( m_fCurrentRatial <= 1) {
                    setCurrentSize( m_fCurrentRatial );
                    setCurrentDegree( m_fCurrentDegree );
                    
                }               
                else {
                    m_fCurrentRatial = 1;
                    setCurrentSize( m_fCurrentRatial);
                    setCurrentDegree( 0 );
                    
                    m_iStep = 0;
                    m_iAnimateType = 999;

                    m_mother.MissionWork(11);
                }
            }
        }

        else  if (m_iAnimateType == 4) { // 爆炸 
            // The explosion advances every second tick, so its 12 steps last 24 ticks.
            m_bHalfSpeed = !m_bHalfSpeed;
            if( m_bHalfSpeed ) {     

                m_iStep++;
                if (m_iStep == 1) {
                    brighten();
                    // 爆破效果陳現
                    if (m_ExplosionAni.activeSelf ==false){
                        // Showing the effect only when it is inactive keeps a second explosion
                        // from starting another close timer while the first one runs.
                        NGUITools.SetActive(m_ExplosionAni,true);
                        //2秒後自動關閉
                        StartCoroutine("closeExplosionEffect");
                    }
                    
                }
                    //外觀
                else  if (m_iStep == 11) {
                    // The tile disappears for one step before the mother is told with code 1.
                    setCurrentSize(0);
                }
                else if (m_iStep == 12) { 
                    m_iStep = 0;
                    m_mother.MissionWork(1);
                    // After the explosion the unit goes straight into the entry animation, which
                    // starts from its own step 1 because m_iStep was reset.
                    m_iAnimateType = 3;
                    
                }
            }
        }
        else if ( m_iAnimateType == 5) {        // super  2013/3/25
                m_iStep++;
                // Unlike the other animations, the star effect runs at full speed, so it stays
                // visible for 59 ticks.
                if (m_iStep == 1) {
                    if (m_StarAni.activeSelf ==false){
                        NGUITools.SetActive(m_StarAni,true);
                    }
                    
                }
            else if (m_iStep == 60)
            {
                    NGUITools.SetActive(m_StarAni,false);
                    m_iStep = 0;
                    m_iAnimateType = 999;
           }

        }
    }
    
    //close Effect 2013/3/7
    public IEnumerator closeExplosionEffect()
    {
        // Started by name from the explosion step, so renaming this method would stop the effect
        // from ever hiding.
        yield return new WaitForSeconds(2);
        m_ExplosionAni.SetActive(false);
    }
    
    
}
}
