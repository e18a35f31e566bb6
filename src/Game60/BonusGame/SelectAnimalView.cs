/*
 * Shows a selection panel with one button per animal and a countdown, and passes the chosen index
 * as a byte to the callback set by SetOnSelectAnimal. PlaySelectAnimal starts the countdown, which
 * reschedules itself on one DelayAction every m_fCountDelayTime until it passes zero, then picks
 * an index at random. A click or the timeout both go through OnSelectAnimal, which hides the
 * panel, disables the buttons and stops the pending countdown step before reporting. Init must run
 * first to wire the buttons and create the timer and random source.
 */
using UnityEngine;

namespace Game60.BonusGame
{
    public class SelectAnimalView : MonoBehaviour
    {
        [SerializeField]
        GameObject m_head;
        [SerializeField]
        UITweener[] m_arrTween;

        [SerializeField]
        Collider[] m_arrSelectBtn;
        [SerializeField]
        NumTable m_numTable;

        [SerializeField]
        float m_fCountDelayTime;
        [SerializeField]
        int m_iCountDown;

        int m_iNowCount;
        DelayAction m_delayAction;

        System.Random m_random;

        DelOnSelectAnimal m_onSelectAnimal;

        public delegate void DelOnSelectAnimal(byte _iAnimalID);

        public void Init()
        {
            // Seeded from a new Guid's hash so each Init gets a different random sequence.
            m_random = new System.Random(System.Guid.NewGuid().GetHashCode());
            m_delayAction = new DelayAction();
            m_numTable.Init();
            // Each button's click passes its array index as the animal ID, so button order defines
            // the IDs.
            for (byte iIndex = 0; iIndex < m_arrSelectBtn.Length; iIndex++)
            {
                UIEventListener.Get(m_arrSelectBtn[iIndex].gameObject).onClick =
                    new WithArgEvent.OnClick<byte>(OnSelectAnimal, iIndex).Action;
            }
            ShowView(false);
        }

        public void SetOnSelectAnimal(DelOnSelectAnimal _onSelectAnimal)
        {
            m_onSelectAnimal = _onSelectAnimal;
        }

        public void PlaySelectAnimal()
        {
            ShowView(true);
            m_iNowCount = m_iCountDown;
            UpdateCountTable();
        }

        void UpdateCountTable()
        {
            // With m_iCountDown 3 the display shows 3, 2, 1, 0, one per m_fCountDelayTime, and the
            // fifth call takes the else branch, so the choice comes after four delays.
            if (m_iNowCount >= 0)
            {
                BonusSoundManager._instance.PlayCountDown();

                m_numTable.SetShowValue(m_iNowCount);
                m_iNowCount--;
                m_delayAction.PlayAction(m_fCountDelayTime, UpdateCountTable);
            }
            else
            {
                OnCountDownEnd();
            }
        }

        public void ShowView(bool _bIsShow)
        {
            m_head.SetActive(_bIsShow);
            SetBtnEnable(_bIsShow);
            // Tweens restart only when the panel is shown, not when hidden.
            if (_bIsShow)
            {
                for (int iIndex = 0; iIndex < m_arrTween.Length; iIndex++)
                {
                    ResetTween(m_arrTween[iIndex]);
                }
            }
        }

        void ResetTween(UITweener _tween)
        {
            _tween.enabled = false;
            _tween.PlayForward();
            _tween.ResetToBeginning();
            _tween.enabled = true;
        }

        void SetBtnEnable(bool _bIsEnable)
        {
            for (int iIndex = 0; iIndex < m_arrSelectBtn.Length; iIndex++)
            {
                m_arrSelectBtn[iIndex].enabled = _bIsEnable;
            }
        }

        void OnCountDownEnd()
        {
            // Random.Next excludes the upper bound, so the pick is a button index from 0 to Length
            // - 1.
            byte iAnimalID = (byte)m_random.Next(0, m_arrSelectBtn.Length);
            OnSelectAnimal(iAnimalID);
        }

        void OnSelectAnimal(byte _iAnimalID)
        {
            ShowView(false);
            m_delayAction.StopAction();

            if (m_onSelectAnimal != null)
            {
                m_onSelectAnimal(_iAnimalID);
            }
        }
    }
}
