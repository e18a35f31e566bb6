/*
 * Connects GameMain to GameLogic. InitGame must run first, since it creates a fresh DataMgr and
 * GameLogic. Each runGamePlayProcess loads the reel icons, bet and server scores into DataMgr,
 * asks GameLogic for the answer and passes it to the registered callback, or drops it if none is
 * set.
 */
namespace Game71
{
    public class GameProcess
    {
        private DataMgr DataMgr;
        private GameLogic Logic;

        public delegate void GameAniAnswerCallBack(GameAniFormat format);
        private GameAniAnswerCallBack AnswerCallBack;

        public GameProcess() { }

        public void setAnswerCallBack(GameAniAnswerCallBack callback)
        {
            AnswerCallBack = callback;
        }

        public void InitGame(int[] icons)
        {
            DataMgr = new DataMgr();
            Logic = new GameLogic();

            DataMgr.setIconDatas(icons);
        }

        public void runGamePlayProcess(int bet, int[] icons, long ServerScore, long GameScore_Server)
        {
            DataMgr.setIconDatas(icons);
            DataMgr.setBet(bet);
            DataMgr.setServerAnswer(ServerScore, GameScore_Server);

            GameAniFormat Format = Logic.getGameAnswer(DataMgr.getDataFormat());

            if (AnswerCallBack != null)
                AnswerCallBack(Format);
        }
    }
}
