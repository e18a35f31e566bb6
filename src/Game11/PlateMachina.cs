/*
 * Drives the plate view. init builds the rotating background, five Ball draws, the effect manager
 * and a CCollisionManager. Each tick turns the background and advances the simulation for one
 * ball, two balls or all of them depending on motionCount. It then copies simulated positions onto
 * the Ball draws. Route packets arrive through parsePathStruct, and the setBallToSpecificHole
 * methods place balls straight into holes.
 */
using UnityEngine;
namespace Game11
{
	public class PlateMachina : DrawBase
	{
        private DrawBase m_bgb;
        private DrawBase m_bg;
        public DrawBase m_bgBall;
        public Ball[] balls;
        public CBallEffectManager m_BM;
        public int[] resultList = new int[5];
        public CCollisionManager cm;
        public bool m_bBallRunSpeedUp;
        public int motionCount;
        public int specialMove;

        private int i;
        private float z;

        public PlateMachina()
        {
        }
		public void init()
		{
            m_bgb = Game.m_Res.createDraw<DrawBase>("BallPlateBGB", Game.m_Res.m_atlas_01, "bg02", 0, 0, gameObject, depth + 1);
			m_bgb.setPovit(UIWidget.Pivot.Center);
            m_bg = Game.m_Res.createDraw<DrawBase>("BallPlateBG", null, "bg02", 0, 0, gameObject, depth + 2);
			m_bg.setPovit(UIWidget.Pivot.Center);
            m_bgBall = Game.m_Res.createDraw<DrawBase>("BallsBG", null, string.Empty, 1, -1, m_bgb.gameObject, m_bgb.depth + 2);
			m_bgBall.setPovit(UIWidget.Pivot.Center);
            cm = new CCollisionManager();

            // Only notify開球 is assigned in this class.
            cm.notify開球 = onNotify開球;

            balls = new Ball[5];
            Ball ball;
			for (int i = 0; i < 5; i++)
			{
                ball = Game.m_Res.createDraw<Ball>("ball" + (i + 1), null, string.Empty, 0, 0, m_bgBall.gameObject, depth + 5);
                ball.init();
                balls[i] = ball;
			}
            m_BM = Game.m_Res.createWidget<CBallEffectManager>("BM", 0, 0, gameObject, 1);
            m_BM.init();
            clearAllBall();

		}

        public void setMode()
        {
            if (m_BM != null)
            { 
                m_BM.reset();
            }
            m_bgBall.transform.localScale = new Vector3(2.14f, 2.14f, 1f);
        }

        public void tick()
        {
            // The back layer turns 0.4 degrees per tick about z, taking x and y from m_bg.
            z = m_bgb.transform.localEulerAngles.z + 0.4f;
            m_bgb.transform.localEulerAngles = new Vector3(m_bg.transform.localEulerAngles.x,
                m_bg.transform.localEulerAngles.y, z);

            motionCount += 4;

            // motionCount rises by 4 per tick. From 0, ball 0 runs alone for 38 ticks (4 to 152),
            // then balls 0 and 1 for 39 ticks (156 to 308), then all balls. The 20001–20224 window
            // applies only when motionCount is set near it, and then moves specialMove alone.
            if (motionCount >= 1 && motionCount <= 155)
            {
                oneMoveSpecific(0);
            }
            else if (motionCount >= 156 && motionCount <= 310)
            {
                oneMoveSpecific(0);
                oneMoveSpecific(1);
            }
            else if(motionCount >= 20001 && motionCount <= 20224)
            {
                oneMoveSpecific(specialMove);
            }
            else
            {
                oneMoveAll();
            }


            for (i = 0; i < 5; i++)
			{
				balls[i].x=cm.球[i].X;
				balls[i].y=cm.球[i].Y;
				balls[i].tick();
			}
            if (m_BM != null)
            {
                m_BM.tick();
            }
        }

        /// <summary>
        /// Four 觸發 calls run per tick, or seven with m_bBallRunSpeedUp, so each ball can take up to
        /// that many simulation steps. oneMoveSpecific does the same for one ball.
        /// </summary>
        public void oneMoveAll()
        {//note 球轉到進洞的球的方法
            //note 每次轉動4次，只改球的座標
            cm.觸發();
            cm.觸發();
            cm.觸發();
            cm.觸發();

            if (m_bBallRunSpeedUp == true)
            { 
                cm.觸發();
                cm.觸發();
                cm.觸發();
            }
        }

        public void oneMoveSpecific(int index)
        {//note 球轉到進洞的球的方法
            //note 每次轉動4次，只改球的座標
                cm.觸發(index);
                cm.觸發(index);
                cm.觸發(index);
                cm.觸發(index);

                if (m_bBallRunSpeedUp == true)
                {
                    cm.觸發(index);
                    cm.觸發(index);
                    cm.觸發(index);
                }
        }

        public void clearAllBall()
        {//note 清空里程數
            // State 0 stops free movement, and emptying 路線col drops queued packets.
            for (int i = 0; i < 5; i++)
            {
                this.cm.球[i].路線col.Clear();
                this.cm.球[i].X = 0f;
                this.cm.球[i].Y = 0f;
                this.cm.球[i].m目前影格 = 0;
                this.cm.球[i].m入洞號碼 = 0;
                this.cm.球[i].m狀態 = 0;
                balls[i].reset();
            }

            //note 球轉到洞領獎效果
            m_BM.closeAll();
        }

        public void clearBallPath(int index)
        {
                // Drops queued packets and restarts the frame count, but keeps position and state.
                this.cm.球[index].路線col.Clear();
                this.cm.球[index].m目前影格 = 0;
        }

        public void setBallToSpecificHole(int index, int hole, int color)
        {//note 改球轉進佔據的洞的座標
            // Only holes 1 to 25 are accepted. The ball is parked at the hole's slot with state 2
            // and its result is recorded; the 2 variant also raises notify入洞.
            if (hole > 0 && hole < 26)
            {
                cm.球[index].路線col.Clear();
                cm.計算_直接下洞(index, hole);
                this.balls[index].setColorIdx(color);
                this.balls[index].forceInHole(hole);
                this.resultList[index] = hole;
            }
        }

        //note 修正針對頁面使用
        public void setBallToSpecificHole2(int index, int hole, int color)
        {//note 改球轉進佔據的洞的座標
            if (hole > 0 && hole < 26)
            {
                cm.球[index].路線col.Clear();
                cm.無顯示時_直接下洞(index, hole);
                this.balls[index].setColorIdx(color);
                this.balls[index].forceInHole(hole);
                this.resultList[index] = hole;
            }
        }

        //note 響應給分
        public void parsePathStruct(ByteArray bt)
		{
			int byteIndex = 0;
			int[] record = new int[11];

			// Each record is 11 bytes, and any shorter remainder is left unread. Byte 0 packs ball
			// and hole, so 67 is ball 2, hole 7, and it must stay below 150 to keep the ball index
			// 0 to 4. Bytes 1–2 form a big-endian frame number.
			while (bt.available >= 11)
			{
				byteIndex = 0;
				while (byteIndex < 11)
				{
					record[byteIndex] = bt.readUnsignedByte();
					byteIndex++;
				}
				CBallPacket packet = new CBallPacket();
				packet.第幾球 =  record[0] / 30;
				packet.進洞號碼 = record[0] % 30;
				packet.影格 = record[1] * 256 + record[2];
				// x is byte 3 plus byte 4 in hundredths, with byte 4 from 100 up marking a
				// negative value: 12 and 145 give -12.45. y follows the same rule.
				if (record[4] >= 100)
				{
					packet.x = - (record[3] + (record[4] - 100) / 100f);
				}
				else
				{
					packet.x = record[3] + record[4] / 100f;
				}
				if (record[6] >= 100)
				{
					packet.y = - (record[5] + (record[6] - 100) / 100f);
				}
				else
				{
					packet.y = record[5] + record[6] / 100f;
				}
				// Angle and force are 16-bit values in ten-thousandths: bytes 122 and 183 give
				// 31415, so 3.1415.
				int rawValue = record[7] * 256 + record[8];
				packet.徑度 = rawValue / 10000f;
				rawValue = record[9] * 256 + record[10];
				packet.衝力 = rawValue / 10000f;
				// The packet joins its ball's queue, and the ball's frame restarts at 0.
				// resultList keeps the latest hole for that ball.
				this.cm.球[packet.第幾球].路線col.Add(packet);
				this.cm.球[packet.第幾球].m目前影格 = 0;
				this.balls[packet.第幾球].reset();

                this.resultList[packet.第幾球] = packet.進洞號碼;
			}
		}

        public void setBallsToUniverous()
        {
            //note 在送路徑點時 將5個球座標設在原點之外
            for (int i = 0; i < 5; i++)
            {
                this.cm.球[i].X = 1024f;
                this.cm.球[i].Y = 1024f;
                // Tails are removed and results zeroed before clearAllBall resets routes, frames,
                // states and effects.
                this.balls[i].removeTail();
                this.resultList[i] = 0;
            }
            this.clearAllBall();

            //note 球轉到洞領獎效果
            m_BM.closeAll();
        }

        public void onNotify開球(int idx)
        {
            // Runs through notify開球 when a ball's frame-1 packet is applied. The ball is shown one
            // depth above m_iBallDepth, and its tail is removed while m_BM exists.
            this.balls[idx].visible = true;
            this.balls[idx].depth = this.balls[idx].m_iBallDepth + 1;
            if (m_BM == null)
            {
                return; 
            }

            this.balls[idx].removeTail();
        }
	}
}
