/*
 * Keeps a grid of sprite animations, one per roll and row, and shows and plays or stops and hides
 * one cell or the whole grid. OnStartInit must run first: it sizes the jagged array from the
 * shared game data, where roll i has ROW_NUM[i] rows, and fills it from the children of this
 * object.
 */
using UnityEngine;

namespace Elveria
{
  public class Add20PercentMgr : MonoBehaviour
  {
    public SpriteAnimation[][] m_aniAdd20Percent;
    private int m_nRollNum;
    private int m_nRowNum;
    private int i;
    private int j;

    public void OnStartInit()
    {
      this.m_nRollNum = GameRoot.instance.m_GameBasicData.ROLL_NUM;
      this.m_aniAdd20Percent = new SpriteAnimation[this.m_nRollNum][];
      this.m_nRowNum = 0;
      this.i = 0;
      while (this.i < this.m_nRollNum)
      {
        this.m_nRowNum = GameRoot.instance.m_GameBasicData.ROW_NUM[this.i];
        this.m_aniAdd20Percent[this.i] = new SpriteAnimation[this.m_nRowNum];
        this.j = 0;
        while (this.j < this.m_nRowNum)
        {
          // Expects children named Roll0, Roll1 and so on, each with at least ROW_NUM[i] children
          // carrying a SpriteAnimation; a missing child throws here.
          this.m_aniAdd20Percent[this.i][this.j] = this.transform.Find("Roll" + this.i).GetChild(this.j).GetComponent<SpriteAnimation>();
          this.m_aniAdd20Percent[this.i][this.j].OnStartInit();
          this.m_aniAdd20Percent[this.i][this.j].Stop();
          this.m_aniAdd20Percent[this.i][this.j].Hide();
          ++this.j;
        }
        ++this.i;
      }
    }

    /// <summary>
    /// roll and row must lie inside the grid built by OnStartInit; nothing checks the range.
    /// </summary>
    public void Play(int roll, int row)
    {
      this.m_aniAdd20Percent[roll][row].Show();
      this.m_aniAdd20Percent[roll][row].Play();
    }

    public void Stop(int roll, int row)
    {
      this.m_aniAdd20Percent[roll][row].Stop();
      this.m_aniAdd20Percent[roll][row].Hide();
    }

    public void StopAll()
    {
      this.i = 0;
      while (this.i < this.m_nRollNum)
      {
        this.m_nRowNum = GameRoot.instance.m_GameBasicData.ROW_NUM[this.i];
        this.j = 0;
        while (this.j < this.m_nRowNum)
        {
          this.m_aniAdd20Percent[this.i][this.j].Stop();
          this.m_aniAdd20Percent[this.i][this.j].Hide();
          ++this.j;
        }
        ++this.i;
      }
    }
  }
}
