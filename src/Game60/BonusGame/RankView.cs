/*
 * Shows a ranking screen for several animals: each entry of m_arrAnimal takes its rank from the
 * iterator, which sets its name, position and a win or lose animation, and a flag marks the entry
 * whose rank equals _iPlayer. After that one DelayAction chains three timed steps: PlayExit after
 * m_fPlayTime, OnPlayEnd after m_fExitTime, and hiding the view after m_fDelayCloseViewTime. Init
 * must run before ShowRank, and SetOnPlayEnd supplies the callback fired at the end of the exit
 * step. The award music plays at reduced volume while the ranking shows and is restored at exit.
 */
using UnityEngine;

namespace Game60.BonusGame
{
    public class RankView : MonoBehaviour
    {
        [SerializeField]
        GameObject m_head;
        [SerializeField]
        Animator m_awardAnimator;
        [SerializeField]
        string m_sAwardExitTriggerName = string.Empty;
        [SerializeField]
        Animator m_overlayAnimator;
        [SerializeField]
        string m_sOverlayExitTriggerName = string.Empty;

        /// <summary>
        /// Per-animal data: an object renamed by rank, an object moved to the rank's offset, front
        /// and back animators that get the same trigger, and per-rank offset and flag-position
        /// arrays indexed by rank.
        /// </summary>
        [System.Serializable]
        sealed class AnimalRankAction
        {
            [SerializeField]
            GameObject m_aniCtlHead;
            [SerializeField]
            GameObject m_positionHead;
            [SerializeField]
            Animator m_frontAnimator;
            [SerializeField]
            Animator m_backAnimator;

            [SerializeField]
            Vector3[] m_vArrOffset;
            [SerializeField]
            Vector3[] m_vFlagPos;
            [SerializeField]
            string m_sWinTrigger = string.Empty;
            [SerializeField]
            string m_sLostTrigger = string.Empty;

            public void SetHeadName(string _sName)
            {
                m_aniCtlHead.name = _sName;
            }

            public Vector3 GetFlagPosition(int _iRank)
            {
                Vector3 vTemp = Vector3.zero;
                // A negative rank, or one at or past the offset array length, returns
                // Vector3.zero.
                if (_iRank >= 0)
                {
                    if (_iRank < m_vArrOffset.Length)
                    {
                        vTemp = m_vFlagPos[_iRank];
                    }
                }
                return vTemp;
            }

            public void SetPosition(int _iRank)
            {
                // An out-of-range rank leaves the position unchanged.
                if (_iRank >= 0)
                {
                    if (_iRank < m_vArrOffset.Length)
                    {
                        m_positionHead.transform.localPosition = m_vArrOffset[_iRank];
                    }
                }
            }

            public void PlayWin()
            {
                m_frontAnimator.SetTrigger(m_sWinTrigger);
                m_backAnimator.SetTrigger(m_sWinTrigger);
            }

            public void PlayLost()
            {
                m_frontAnimator.SetTrigger(m_sLostTrigger);
                m_backAnimator.SetTrigger(m_sLostTrigger);
            }
        }

        [SerializeField]
        AnimalRankAction[] m_arrAnimal;

        [SerializeField]
        UITexture m_uiAnimalView;
        [SerializeField]
        FadeView m_blackMask;
        [SerializeField]
        RankFlagView m_playerFlag;

        [SerializeField]
        int m_iViewLayer;

        [SerializeField]
        string[] m_sArrRankName;

        [SerializeField]
        float m_fPlayTime;
        [SerializeField]
        float m_fExitTime;
        [SerializeField]
        float m_fDelayCloseViewTime;

        DelayAction m_delayAction;
        DelOnPlayEnd m_onPlayEnd;

        public delegate void DelOnPlayEnd();

        public void Init()
        {
            m_playerFlag.Init();
            m_blackMask.Init();
            m_delayAction = new DelayAction();
            ResetView();
        }

        public void ResetView()
        {
            m_head.SetActive(false);
        }

        public void SetOnPlayEnd(DelOnPlayEnd _onPlayEnd)
        {
            m_onPlayEnd = _onPlayEnd;
        }

        public void ShowRank(DataIterator<int> _rank, int _iPlayer)
        {
            ResetView();

            // If the iterator's count differs from the animal count, nothing is shown and no timer
            // starts, so the end callback never fires for this call.
            if (_rank.Count == m_arrAnimal.Length)
            {
                m_uiAnimalView.depth = m_iViewLayer;

                // ToFirst rewinds so Next yields ranks in animal order; the iterator is read
                // twice, first to name and place every animal before the head is shown, then to
                // start the animations.
                _rank.ToFirst();
                int iPosition;
                for (int i = 0; i < m_arrAnimal.Length; i++)
                {
                    iPosition = _rank.Next();
                    ShowAnimalRank(ref m_arrAnimal[i], iPosition);
                }
                m_head.SetActive(true);

                _rank.ToFirst();
                for (int i = 0; i < m_arrAnimal.Length; i++)
                {
                    iPosition = _rank.Next();
                    PlayAnimalAction(ref m_arrAnimal[i], iPosition);
                    // The match is on rank, not animal index: with _iPlayer 1 the flag goes to
                    // whichever animal got rank 1, at that rank's flag position.
                    if (iPosition == _iPlayer)
                    {
                        m_playerFlag.Play(iPosition, m_arrAnimal[i].GetFlagPosition(iPosition));
                    }
                }

                m_blackMask.FadeIn();
                m_delayAction.PlayAction(m_fPlayTime, PlayExit);

                BonusSoundManager._instance.PlayAwardBGM();
                // Music drops to 0.7 during the ranking; PlayExit sets it back to 1.
                BonusSoundManager._instance.SetBGMVolume(0.7f);
            }
        }

        void PlayExit()
        {
            m_blackMask.FadeOut();

            m_awardAnimator.SetTrigger(m_sAwardExitTriggerName);
            m_overlayAnimator.SetTrigger(m_sOverlayExitTriggerName);
            m_delayAction.PlayAction(m_fExitTime, OnPlayEnd);

            BonusSoundManager._instance.SetBGMVolume(1);
        }

        void ShowAnimalRank(ref AnimalRankAction _rankAction, int _iRank)
        {
            // _iRank indexes m_sArrRankName directly, so every rank from the iterator must lie
            // within that array.
            _rankAction.SetHeadName(m_sArrRankName[_iRank]);
            _rankAction.SetPosition(_iRank);
        }

        void PlayAnimalAction(ref AnimalRankAction _rankAction, int _iRank)
        {
            const int iFirstIndex = 0;
            // Only the first and last ranks animate: with four animals, rank 0 plays win, rank 3
            // plays lost, and ranks 1 and 2 play nothing.
            if (_iRank == iFirstIndex)
            {
                _rankAction.PlayWin();
            }

            int iLastIndex = m_arrAnimal.Length - 1;
            if (_iRank == iLastIndex)
            {
                _rankAction.PlayLost();
            }
        }

        void OnPlayEnd()
        {
            if (m_onPlayEnd != null)
            {
                m_onPlayEnd();
            }
            // The callback fires first; the view stays visible for m_fDelayCloseViewTime more
            // before ResetView hides it.
            m_delayAction.PlayAction(m_fDelayCloseViewTime, ResetView);
        }
    }
}
