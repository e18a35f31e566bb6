/*
 * Models a lobby player whose status and relationship are reactive properties. Extension methods
 * test the relationship bit flags, and a sort comparison puts online players before offline ones.
 */
using UniRx;

namespace Lobby
{
    public static class PlayerRelationshipExtendstions
    {
        public static bool IsNone(this PlayerRelationship value)
        {
            return value == PlayerRelationship.None;
        }

        public static bool IsFriend(this PlayerRelationship value)
        {
            // A flag test: true when the Friend bit is set, whatever other bits are also set.
            return (value & PlayerRelationship.Friend) > 0;
        }

        public static bool IsBlack(this PlayerRelationship value)
        {
            return (value & PlayerRelationship.Black) > 0;
        }

        public static bool IsReferrer(this PlayerRelationship value)
        {
            return (value & PlayerRelationship.Referrer) > 0;
        }
    }

    public class Player
    {
        private string mName;
        private string mGender;
        private ReactiveProperty<PlayerStatus> mStatus = new ReactiveProperty<PlayerStatus>(PlayerStatus.Unknow);
        private ReactiveProperty<PlayerRelationship> mRelationship = new ReactiveProperty<PlayerRelationship>(PlayerRelationship.None);

        public Player(string name)
        {
            mName = name;
        }

        public string Name
        {
            get { return mName; }
        }

        public string Gender
        {
            get { return mGender; }
            set { mGender = value; }
        }

        public IReactiveProperty<PlayerStatus> Status
        {
            get { return mStatus; }
        }

        public IReactiveProperty<PlayerRelationship> Relationship
        {
            get { return mRelationship; }
        }

        public bool HasRelationship(PlayerRelationship relationship)
        {
            // True if any bit of the mask is set, so passing Friend | Black matches a player who
            // is only a friend.
            bool contains = (mRelationship.Value & relationship) > 0;
            return contains;
        }

        public void CopyTo(Player other)
        {
            // Copies references, so both players then share the same Status and Relationship
            // properties and see each other's changes.
            other.mName = mName;
            other.mGender = mGender;
            other.mStatus = mStatus;
            other.mRelationship = mRelationship;
        }

        public static int CompareStatusName(Player playerA, Player playerB)
        {
            // Only online against offline is ordered by status. Any other pair, including Unknow,
            // falls back to comparing names. For example, Online 'b' sorts before Offline 'a', but
            // Unknow 'a' sorts before Online 'b'.
            if (playerA.Status.Value == PlayerStatus.Online && playerB.Status.Value == PlayerStatus.Offline)
            {
                return -1;
            }

            if (playerA.Status.Value == PlayerStatus.Offline && playerB.Status.Value == PlayerStatus.Online)
            {
                return 1;
            }

            return playerA.Name.CompareTo(playerB.Name);
        }
    }
}
