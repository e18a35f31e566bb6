/*
 * Maps each slot-machine stage to a pooled CutsceneHelper and drives playback as the game moves
 * through stages. Set fills the stage map from m_DB. ValidateCuts fills any missing stage by
 * carrying forward the previous stage's helper. Play then switches between a foreground cut and a
 * background cut, which is parked in m_BGPlaying while the foreground cut runs. Stopped helpers go
 * back to a list pool that later Set calls reuse. Gap filling runs once after startup or after
 * each Clear.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PachiSlot.CutsceneTool
{
  public class CCutscenePlayer : MonoBehaviour
  {
    [SerializeField]
    CCutsceneDB m_DB;

    /// <summary>
    /// 前面显示的Cutscene使用的名字的前缀
    /// </summary>
    [SerializeField]
    string[] ForegroundPrefix;

    /// <summary>Debug用</summary>
    [SerializeField]
    private UILabel CurrentPlayingLabel;

    /// <summary>
    /// 當前正在播放的延出
    /// </summary>
    private CutsceneHelper m_NowPlaying;

    /// <summary>
    /// 当前正在背景播放的延出
    /// </summary>
    private CutsceneHelper m_BGPlaying;

    /// <summary> 儲存Cutscene的類別。資料來源是外部設定檔 </summary>
    private Dictionary<Stage, CutsceneHelper> m_Cuts = new Dictionary<Stage, CutsceneHelper>();

    /// <summary>
    /// 物件池
    /// </summary>
    private List<CutsceneHelper> m_Pool = new List<CutsceneHelper>();

    /// <summary>
    /// Becomes true once ValidateCuts has filled missing stages, and only Clear resets it.
    /// </summary>
    private bool m_bAllCutsAreVilid;

    /// <summary>
    /// 设置stage对应的cutscene，为了兼容手动模式下的bug,所以需要加TryCatch
    /// </summary>
    /// <param name="stage">Stage.</param>
    /// <param name="sCutName">S cut name.</param>
    /// <param name="extraArgs">Extra arguments.</param>
    public void Set(Stage stage, string sCutName, AlteredValue[] extraArgs)
    {
      // An exception from the lookup or from helper setup is swallowed, and this stage's map entry
      // is left unchanged.
      try
      {
        CinemaDirector.Cutscene cutscene = m_DB.GetCutscene(sCutName);
        if (cutscene != null)
        {
          m_Cuts[stage] = ObtainCutsceneHelper(cutscene, extraArgs);
        }
        else
        {
          if (stage == Stage.BET)/* 如果是Bet的Cutscene為null的話，就表示當局的演出沒有指定了(內金遊戲） */
          {
            // An unknown BET name falls back to the database cutscene at index 0, so BET still
            // gets a helper.
            m_Cuts[stage] = ObtainCutsceneHelper(m_DB.GetCutscene(0), extraArgs);
          }
          else
          {
            // A removed stage is later filled by CheckCut from the stage before it.
            m_Cuts.Remove(stage);
          }
        }
      }
      catch (System.Exception)
      {
      }
    }

    /// <summary>
    /// 从物件池中获取CutsceneHelper，当没有的时候进行实例化
    /// </summary>
    /// <returns>The cutscene helper.</returns>
    /// <param name="cutscene">Cutscene.</param>
    /// <param name="extraArgs">Extra arguments.</param>
    private CutsceneHelper ObtainCutsceneHelper(CinemaDirector.Cutscene cutscene, AlteredValue[] extraArgs)
    {
      CutsceneHelper helper = null;
      int count = m_Pool.Count;
      if (count > 0)
      {
        // Takes the last pooled helper, so removing from the tail does not shift the list.
        helper = m_Pool[count - 1];
        m_Pool.RemoveAt(count - 1);
      }
      else
      {
        helper = new CutsceneHelper();
      }

      // Fresh and reused helpers are both rebound here.
      helper.Initialize(cutscene, extraArgs);

      return helper;
    }

    /// <summary>
    /// 将CutscneHelper回收到物件池中
    /// </summary>
    /// <param name="helper">Helper.</param>
    private void RecycleCutsceneHelper(CutsceneHelper helper)
    {
      if (helper != null)
      {
        helper.Reset();
        // Stops one helper from being pooled twice, which would hand the same instance to two
        // later Set calls.
        if (!m_Pool.Contains(helper))
        {
          m_Pool.Add(helper);
        }
      }
    }

    /// <summary>
    /// 取得Stage對應的Cutscene名字
    /// </summary>
    public string Get(Stage stage)
    {
      if (m_Cuts.ContainsKey(stage))
      {
        return m_Cuts[stage].Name;
      }
      else
      {
        // An unset stage returns the literal "Null", while NowCutsceneName returns an empty string
        // when idle.
        return "Null";
      }
    }

    /// <summary>
    /// 清除所有已快取的Cutscene名稱
    /// </summary>
    public void Clear()
    {
      // Only the map and the validation flag are reset; m_NowPlaying and m_BGPlaying keep running
      // until Stop.
      m_Cuts.Clear();
      m_bAllCutsAreVilid = false;
    }

    public void Play(Stage newStage)
    {
      ValidateCuts();

      // After ValidateCuts this indexing succeeds for BET through STOP_THREE; any other stage
      // without an entry throws KeyNotFoundException.
      CutsceneHelper cut = m_Cuts[newStage];

      if (m_NowPlaying == null)/* 初始化状态 */
      {
        m_NowPlaying = cut;
        // play runs only on an inactive helper, so for a helper already running, Jump alone moves
        // it to the new stage.
        if (m_NowPlaying.IsInactive) /* 状态是刚初始化或者停止而回到初始状态 */
        {
          m_NowPlaying.play();
        }
        m_NowPlaying.Jump(newStage);
        return;
      }
      else if (isForeground(cut.Name))
      {
        // The first foreground cut parks the running cut as background; later foreground cuts
        // replace the current foreground instead.
        if (m_BGPlaying == null) /* 当前不处于背景播放 */
        {
          m_BGPlaying = m_NowPlaying;
        }
        else
        {
          if (!m_NowPlaying.CutsceneIsEqual(cut)) /* 从内金上了一次停了下来，再切过来的时候发现还是正在Bet的前景Cutscene播放，这样会播放不出来，所以这里强制停止重播 */
          {
            m_NowPlaying.Stop();
            RecycleCutsceneHelper(m_NowPlaying);
            m_NowPlaying = null;
          }
          else if (newStage == Stage.BET && !m_NowPlaying.IsLooping) /* 如果是Bet的话，为了循环播放也每次st3结束都停止播放重新播 */
          {
            m_NowPlaying.Stop();
            RecycleCutsceneHelper(m_NowPlaying);
            m_NowPlaying = null;
          }
        }

        m_NowPlaying = cut;
        if (m_NowPlaying.IsInactive)
        {
          m_NowPlaying.play();
        }
        m_NowPlaying.Jump(newStage);
      }
      else/* 当前情景是背景播放 */
      {
        // Coming back from a foreground cut, the foreground helper is stopped and recycled, and
        // the parked background is restored before the comparison below.
        if (m_BGPlaying != null) /* 如果当前正在背景播放则停止当前前景播放切换回背景播放 */
        {
          m_NowPlaying.Stop();
          RecycleCutsceneHelper(m_NowPlaying);

          m_NowPlaying = m_BGPlaying;
          m_BGPlaying = null;
        }

        // If BET and START share one helper through CheckCut, going from BET to START finds it
        // equal and only Jumps. A different cutscene is stopped and replaced.
        if (!m_NowPlaying.CutsceneIsEqual(cut))/* 上一个演出不是当前要在播放的内容，则停止播放切换 */
        {
          m_NowPlaying.Stop();
          RecycleCutsceneHelper(m_NowPlaying);
          m_NowPlaying = null;
        }
        else if (newStage == Stage.BET)/* 如果是当前演出就需要判断是否是Bet专用的演出了 */
        {
          if (!m_NowPlaying.IsLooping)/* 如果是Bet专用的演出(非LOOP）则需要每st3重新播放 */
          {
            m_NowPlaying.Stop();
            RecycleCutsceneHelper(m_NowPlaying);
            m_NowPlaying = null;
          }
        }

        m_NowPlaying = cut;
        if (m_NowPlaying.IsInactive)
        {
          m_NowPlaying.play();
        }
        m_NowPlaying.Jump(newStage);
      }

      // The first-play branch returns earlier, so it skips both the debug label and the actor-pool
      // call.
      if (CurrentPlayingLabel != null)
      {
        CurrentPlayingLabel.text = m_NowPlaying.Name;
      }

      CinemaDirector.Extends.CinemaActorPool.Instance.DisableFreedActor();
    }

    /// <summary>
    /// 判断Cutscene是否属于需要在前景显示的Cutscene
    /// </summary>
    /// <returns>true</returns>
    /// <param name="cutsceneName"></param>
    bool isForeground(string cutsceneName)
    {
      // The first matching prefix wins, and an empty ForegroundPrefix array makes every cut
      // background.
      for (int i = 0; i < ForegroundPrefix.Length; i++)
      {
        string prefix = ForegroundPrefix[i];
        if (cutsceneName.StartsWith(prefix))
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// 停止所有已缓冲的Cutscene演出
    /// </summary>
    public void Stop()
    {
      // Both slots are emptied, but m_Cuts keeps its helpers, so the next Play takes the initial
      // branch with the same mapping.
      if (m_NowPlaying != null)
      {
        m_NowPlaying.Stop();
        RecycleCutsceneHelper(m_NowPlaying);
        m_NowPlaying = null;
      }

      if (m_BGPlaying != null)
      {
        m_BGPlaying.Stop();
        RecycleCutsceneHelper(m_BGPlaying);
        m_BGPlaying = null;
      }

      CinemaDirector.Extends.CinemaActorPool.Instance.DisableFreedActor();
    }

    /// <summary>
    /// Stage.Bet所對應的Cutscene是否已載入到記憶體中為快取的狀態
    /// </summary>
    public bool IsPlayable()
    {
      // Only BET is checked, because ValidateCuts can fill the later stages from BET but BET
      // itself has nothing to inherit from.
      return m_Cuts.ContainsKey(Stage.BET) && m_Cuts[Stage.BET] != null;
    }

    public string NowCutsceneName
    {
      get
      {
        return (m_NowPlaying == null) ? string.Empty : m_NowPlaying.Name;
      }
    }

    public string BackgroundPlayingName
    {
      get
      {
        return (m_BGPlaying == null) ? string.Empty : m_BGPlaying.Name;
      }
    }

    void ValidateCuts()
    {
      if (!m_bAllCutsAreVilid)
      {
        // The flag is set before the checks, so a throw from CheckCut still marks validation as
        // done.
        m_bAllCutsAreVilid = true;
        CutsceneHelper previous = null;
        // The order gives the carry-forward. With only BET and STOP_TWO set, START and STOP_ONE
        // get BET's helper and STOP_THREE gets STOP_TWO's. A missing BET throws.
        previous = CheckCut(Stage.BET, previous);
        previous = CheckCut(Stage.START, previous);
        previous = CheckCut(Stage.STOP_ONE, previous);
        previous = CheckCut(Stage.STOP_TWO, previous);
        previous = CheckCut(Stage.STOP_THREE, previous);
      }
    }

    /// <summary>
    /// 检查指定stage的cutscene是否存在，如果因为手动而没有单步设置cutscene，则查找上一个step的cutscene
    /// </summary>
    /// <returns>The cut.</returns>
    /// <param name="stage">Stage.</param>
    /// <param name="previous">Previous.</param>
    CutsceneHelper CheckCut(Stage stage, CutsceneHelper previous)
    {
      if (!m_Cuts.ContainsKey(stage))
      {
        if (previous != null)
        {
          // Stages end up sharing one helper instance, which is why Play compares with
          // CutsceneIsEqual and reuses it through Jump.
          m_Cuts.Add(stage, previous);
        }
        else
        {
          throw new System.InvalidProgramException(string.Format("The Cutscene of Previous stage [{0}] is null.", stage));
        }
      }
      return m_Cuts[stage];
    }
  }
}
