/*
 * Static hooks that receive in-app purchase details and tutorial start, skip and finish events,
 * each keyed by an ID string.
 */
namespace Utility{

public class RentetiaAnalytics
    {
        public RentetiaAnalytics()
        {


        }

        public static void recordIAPTransaction(string content,float price,string ID)
        {


        }


        public static  void recordStartTeach(string ID)
        {


        }

        public static  void recordSkipTeach(string ID)
        {

        }

        public static void recordFinishTeach(string ID)
        {


        }
    }
}
