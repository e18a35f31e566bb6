/*
 * Holds a chat target, made of a message type and a name, and guards sending. IsTargetAvailable
 * decides whether the target can receive. Derived code can call CheckTarget and CheckInterval,
 * which throw InvalidProgramException with a system text when the name is empty or sends come too
 * fast.
 */
using UnityEngine;
using Utility;

namespace Lobby
{
    public class MessageSender : MonoBehaviour
    {
        public void SetTarget(MessageType type, string name)
        {
            mTargetType = type;
            mTargetName = name;
        }

        public MessageType TargetType
        {
            get { return mTargetType; }
        }

        /// <summary>
        /// World and Channel always pass. A whisper passes for an unknown player, or for a friend
        /// or referrer who is online. Everything else fails, including a whisper when there is no
        /// player data center.
        /// </summary>
        public bool IsTargetAvailable()
        {
            if (mTargetType == MessageType.World)
            {
                return true;
            }

            if (mTargetType == MessageType.Channel)
            {
                return true;
            }

            if (mTargetType == MessageType.Whisper)
            {
                var dataCenter = ChatRoom.GetPlayerDataCenter();
                if (dataCenter != null)
                {
                    var player = dataCenter.GetPlayer(mTargetName);

                    if (player == null)
                    {
                        // 不存在的玩家，尝试使用密语来询问是否在线
                        return true;
                    }

                    if (player.Relationship.Value.IsFriend())
                    {
                        if (player.Status.Value == PlayerStatus.Online)
                        {
                            return true;
                        }
                    }

                    if (player.Relationship.Value.IsReferrer())
                    {
                        if (player.Status.Value == PlayerStatus.Online)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        public string TargetName
        {
            get { return mTargetName; }
        }

        protected MessageType mTargetType;
        protected string mTargetName;

        protected float mLastTime;
        protected int mRepeatTimes;

        protected void CheckTarget()
        {
            if (string.IsNullOrEmpty(mTargetName))
            {
                throw new System.InvalidProgramException(RentetiaUtility.GetSystemMsg(50094));
            }
        }

        /// <summary>
        /// Counts sends less than 1.5 s apart, resets the count after a gap of more than 5 s, and
        /// leaves it unchanged for gaps in between. A second call in the same frame sets the count
        /// to int.MaxValue. Once the count exceeds 8 it throws, for example on the ninth
        /// consecutive call that comes under 1.5 s after the last.
        /// </summary>
        protected void CheckInterval()
        {
            if (mLastTime != Time.time)
            {
                float delta = Time.time - mLastTime;
                const float REPEAT_THRESHHOLD = 1.5f;
                if (delta < REPEAT_THRESHHOLD)
                {
                    ++mRepeatTimes;
                }

                const float RESET_THRESHHOLD = 5f;
                if (delta > RESET_THRESHHOLD)
                {
                    mRepeatTimes = 0;
                }

                mLastTime = Time.time;
            }
            else
            {
                mRepeatTimes = int.MaxValue;
            }

            if (mRepeatTimes > 8)
            {
                throw new System.InvalidProgramException(RentetiaUtility.GetSystemMsg(12));
            }
        }
    }
}
