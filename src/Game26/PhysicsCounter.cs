/*
 * Fixed-point 2D physics shared by OrthWorld and PureCounter, together with PureCounter itself.
 * Positions, sizes and vector components are scaled by ratial (100000), and angles are radians
 * times ratial. Each tick a mover calls PhysicsObject.regularInteraction with a barrier list. That
 * method runs PhysicsCounter.collision against the barriers in order, stops at the first one that
 * reports a hit, then moves by its force vector. PureCounter replays the same table headlessly: it
 * launches each force from `from` up to `to`, buckets each force by the hole it reaches, and logs
 * the buckets as array declarations.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Game26 {
	/// <summary>
	/// All intermediate values are static fields shared by collision, addVector and setVector, so
	/// one call must finish before another begins.
	/// </summary>
	internal static class PhysicsCounter {
		private static long dx, dy, subjectNormal, complement, dd, judgeWidth, judgeHeight, halfEnergy, ddabs;
		private static double td, tempx, tempy, tempQuantity, tempDegree;
		public static float ratial = 100000;
		/// <summary>
		/// Right angles in scaled radians: d90 157079, d180 314159, d270 471238, d360 628318.
		/// </summary>
		public static int d90 = (int) (Math.PI / 2 * ratial);
		public static int d180 = (int) (Math.PI * ratial);
		public static int d270 = (int) (Math.PI / 2 * 3 * ratial);
		public static int d360 = (int) (Math.PI * 2 * ratial);
		/// <summary>
		/// Reused vectors for the two opposite pushes of a collision between movable circles.
		/// </summary>
		private static DirectionVector forcea = new DirectionVector();
		private static DirectionVector forceb = new DirectionVector();
		/// <summary>
		/// Resolves one tick of source against subject, branching on subject.cliderType. true means
		/// a hit, which ends regularInteraction's search. The box test uses summed half sizes. A
		/// miss resets the subject's hitTimes, which is how a hole forgets a ball that has left it.
		/// </summary>
		public static bool collision (PhysicsObject source, PhysicsObject subject) {
			dx = source.x - subject.x;			dy = source.y - subject.y;
			judgeWidth = source.halfWidth + subject.halfWidth;
			judgeHeight = source.halfHeight + subject.halfHeight;
			if (Math.Abs (dx) < judgeWidth && Math.Abs (dy) < judgeHeight) {	// 進入物體座標範圍
				if (subject.cliderType == 1) {	// 圓形碰撞
					// The circle test uses half widths only: a ball (13 units) and a pin (10)
					// collide when their centres are within 23 units.
					td = (source.halfWidth + subject.halfWidth) * (source.halfWidth + subject.halfWidth);
					if (dx * dx + dy * dy > td) {	// 差異沒有大於到兩個物體半徑的和的平方
						return false;
					}
					subjectNormal = (int) (Math.Atan2 (dy, dx) * ratial);	// 算出被碰撞物體的平面向量
					if (subjectNormal < 0) {
						subjectNormal += d360;
					}
					// td is in scaled units squared. Two divisions and a square root give the
					// touching distance in plain units (23 in the pin example), and the ball is
					// moved out to exactly that distance along the pin-to-ball normal.
					td /= ratial;
					td /= ratial;
					td = Math.Sqrt (td);
					source.x = (int) ((subject.x / ratial + td * Math.Cos (subjectNormal / ratial)) * ratial);		// 重設座標
					source.y = (int) ((subject.y / ratial + td * Math.Sin (subjectNormal / ratial)) * ratial);
					if (subject.fixPoint) {	//  固定不可移動的點
						// Reflection: complement is the reverse of the motion, dd is its offset
						// from the normal, and the new heading normal + dd mirrors it. A ball
						// falling straight down (d270) onto the top of a pin (normal d90) has
						// complement d90 and dd 0, so it leaves straight up at 60% speed. If the
						// reverse is more than 90° from the normal, the ball is moving away: no
						// hit is reported and false is returned after the position correction.
						complement = source.force.degree + d180;
						if (complement > d360) {
							complement -= d360;
						}
						dd = subjectNormal - complement;
						ddabs = Math.Abs (dd);
						if (ddabs <= d90 || ddabs >= d270) {
							// Brings dd into roughly -90°..90° across the 0/360 seam, for example
							// when the normal is near 350° and the complement near 10°.
							if (dd >= d270) {
								dd -= d360;
							}
							if (dd <= -d270) {
								dd += d360;
							}
							source.force.setup ((int) (subjectNormal + dd), (int) (source.force.quantity * 0.6f));
							subject.getHit ();
							return true;
						}
					} else {	// 兩物體向量和解
						// Movable circles: both take the average of the two speeds, then get
						// opposite pushes of that size along the normal.
						halfEnergy = (source.force.quantity + subject.force.quantity) / 2;
						source.force.setQuantity ((int) halfEnergy);
						subject.force.setQuantity ((int) halfEnergy);
						forcea.setup ((int) subjectNormal, (int) halfEnergy);
						complement = subjectNormal + d180;
						if (complement > d360) {
							complement -= d360;
						}
						forceb.setup ((int) complement, (int) halfEnergy);
						source.force.add (forcea);
						subject.force.add (forceb);
						return true;
					}
				} else if (subject.cliderType == 2) {
					// Axis-aligned wall: the same reflection about the wall normal, keeping 90%
					// speed, with no position correction.
					complement = source.force.degree + d180;	// 運動中物體反向
					if (complement > d360) {
						complement -= d360;
					}
					dd = subject.normal - complement;
					ddabs = Math.Abs (dd);
					if (ddabs <= d90 || ddabs >= d270) {
						if (dd >= d270) {
							dd -= d360;
						}
						if (dd <= -d270) {
							dd += d360;
						}
						subject.getHit ();
						source.force.setup ((int) (subject.normal + dd), (int) (source.force.quantity * 0.9f));
						return true;
					}
				} else if (subject.cliderType == 3) {	// 直線物件用於斜壁
					// Slanted line: tempy is the line's y at the ball's x. A ball above the line
					// is left alone; one on or below it is lifted onto the line and reflected at
					// 60% speed.
					tempy = subject.linePA / ratial * (source.x / ratial) + subject.linePB / ratial;	// 求22座標(用線性公式)
					if (source.y / ratial > tempy) {
						return false; // 在線的上方的點不到處理
					}
					source.y = (int) (tempy * ratial);
					complement = source.force.degree + d180;	// 運動中物體反向
					if (complement > d360) {
						complement -= d360;
					}
					dd = subject.normal - complement;
					ddabs = Math.Abs (dd);
					if (ddabs <= d90 || ddabs >= d270) {
						if (dd >= d270) {
							dd -= d360;
						}
						if (dd <= -d270) {
							dd += d360;
						}
						subject.getHit ();
						source.force.setup ((int) (subject.normal + dd), (int) (source.force.quantity * 0.6f));
						return true;
					}
				} else if (subject.cliderType == 4) {	// 吸坑
					// Only the hole's own half width counts, so a 32-unit hole attracts within 16
					// units of its centre. The pull points from ball to centre with size gravity ×
					// r²/d². At half the radius that is four times gravity: 120000 for a 30000
					// hole.
					td = subject.halfWidth * subject.halfWidth;
					ddabs = dx * dx + dy * dy;
					if (ddabs > td) {	// 差異沒有大於到物體半徑的和的平方
						return false;
					}
					subjectNormal = (int) (Math.Atan2 (dy, dx) * ratial);	// 求坑到球的夾角
					if (subjectNormal < 0) {
						subjectNormal += d360;
					}
					subjectNormal += d180;	// 把坑用向量角度反向，以利處理向坑的方向的向量
					if (subjectNormal >= d360) {
						subjectNormal -= d360;
					}
					// Clamps the squared distance so a ball exactly at the centre does not cause a
					// division by zero.
					if (ddabs < 10) {
						ddabs = 10;
					}
					td = ddabs / td;
					td = subject.gravity / td;	// 求出重力對坑的向量
					subject.getHit ();
					// A pull above five times gravity (inside about 0.45 of the radius) is capped,
					// slows the ball to 80% and counts one capture tick. Ticks 21–30 slow it
					// further to 30%. On tick 31 the ball is snapped to the centre with speed 1
					// and status END, and the hole's inHole callback fires.
					if (td > subject.gravity * 5) {
						subject.gravityEffect ();
						source.force.setQuantity ((int) (source.force.quantity * 0.8));
						td = subject.gravity * 5;
						subject.hitTimes++;
						if (subject.hitTimes > 30) {
							subject.inHole ();
							source.force.setQuantity (1);
							source.x = subject.x;
							source.y = subject.y;
							source.status = GameConst.END;
							return true;
						} else if (subject.hitTimes > 20) {
							source.force.setQuantity ((int) (source.force.quantity * 0.3));	// 增大阻力
						}
					}
					// The hole's own force vector is reused to hold the pull before it is added to
					// the ball.
					subject.force.setup ((int) subjectNormal, (int) td);
					addVector (source.force, subject.force);	// 把向量加上去
					return true;
				}
			} else {
				subject.hitTimes = 0;
			}
			return false;
		}
		/// <summary>
		/// Adds components, then recomputes speed and heading from the sums. Atan2 gives -π..π, so
		/// negative headings get d360 added; -d90 becomes d270.
		/// </summary>
		public static void addVector (DirectionVector source, DirectionVector subject) {	// 向量合乘
			source.dx += subject.dx;
			source.dy += subject.dy;
			tempx = source.dx / ratial;
			tempy = source.dy / ratial;
			tempQuantity = Math.Sqrt (tempx * tempx + tempy * tempy);
			source.quantity = (int) (tempQuantity * ratial);
			tempDegree = Math.Atan2 (tempy, tempx);
			source.degree = (int) (tempDegree * ratial);
			// -360 ~ 360
			if (source.degree > d360) {
				source.degree = source.degree % d360;
			} else if (source.degree < 0) {
				source.degree += d360;
			}
		}
		/// <summary>
		/// Polar to Cartesian: heading d90 with quantity 10000 gives dx 0 and dy 10000.
		/// </summary>
		public static void setVector (DirectionVector source, int idegree, int iquantity) {
			tempDegree = idegree / ratial;
			source.degree = idegree;
			tempQuantity = iquantity / ratial;
			source.quantity = iquantity;
			source.dx = (int) (tempQuantity * Math.Cos (tempDegree) * ratial);
			source.dy = (int) (tempQuantity * Math.Sin (tempDegree) * ratial);
		}
	}

	/// <summary>
	/// Collider and mover in one type. cliderType selects the collision branch: 1 circle, 2 wall, 3
	/// slanted line, 4 hole; other values match no branch. A mover of type 0 tests no barriers.
	/// normal, linePA/linePB and gravity matter only for their own types.
	/// </summary>
	public class PhysicsObject {	// For colider
		public long x, y;
		public byte cliderType;
		public long halfWidth;
		public long halfHeight;
		public DirectionVector force = new DirectionVector ();
		public bool fixPoint;
		public long normal;
		public long linePA;
		public long linePB;
		public long gravity;
		/// <summary>
		/// status belongs to the owner's state machine; hitTimes counts capture ticks on holes.
		/// </summary>
		public int status;
		public int hitTimes;

		public PhysicsObject () {
		}

		private int barrierIndex;

		/// <summary>
		/// One tick: at most one collision (the first barrier in list order that reports a hit),
		/// then the move by force. A null list, as on the launch lane, skips collisions but still
		/// moves.
		/// </summary>
		public void regularInteraction (List<PhysicsObject> barriers) {
			if (barriers != null) {
				if (cliderType != 0) {	// 0 no effect
					for (barrierIndex = 0; barrierIndex < barriers.Count; barrierIndex++) {
						if (PhysicsCounter.collision (this, barriers [barrierIndex])) {
							break;
						}
					}
				}
			}
			additionalEffect ();
			x += force.dx;
			y += force.dy;
		}
		public void additionalEffect () {	// 附加效果
		}
		public void addForce (DirectionVector outerForce) {
			force.add (outerForce);
		}

		/// <summary>
		/// Pin, Wall, Line and Hole override getHit; only Hole overrides inHole and gravityEffect.
		/// </summary>
		public virtual void getHit () {
		}
		public virtual void inHole () {
		}
		public virtual void gravityEffect () {
		}
	}
	/// <summary>
	/// Headless sweep that maps launch forces to outcomes. Each force from `from` to `to` is
	/// simulated with the same table and rules as OrthWorld. Bucket n collects forces that settle
	/// in hole n, and bucket 20 those ending via END_OF_PATH, each up to setLimit forces. When
	/// every bucket is full, the lists are logged and the sweep stops.
	/// </summary>
	public class PureCounter : MonoBehaviour {
		// 屬性欄
		public UISprite[] pins;
		public UISprite[] holes;
		public UILabel currentStatus;
		public UILabel force0Status;

		public Fields[] fields = new Fields[36];

		public int from;
		public int to;
		/// <summary>
		/// 21 buckets of forces: index n for hole n, index 20 for END_OF_PATH. Hole indices must
		/// therefore stay below 21.
		/// </summary>
		private List<int>[] force0 = new List<int>[21];
		/// <summary>
		/// Appears only in the logged text, as the suffix of the array name.
		/// </summary>
		public int forceNumber;
		public int setLimit;
		
		private Ball ball = new Ball ();
		private DirectionVector gravity;

		private int restrictTick;
		private int force;
		private bool threadRun;

		private double tempa, tempb;

		private double deltax, deltay, tempc, tempd;

		private int currentInHole;

		// Use this for initialization
		void Awake () {
			// Same field grid as OrthWorld.Awake, but walls, lines and pins get no owner and holes
			// report only to this component. As a result, only inHole reaches it.
			gravity = new DirectionVector ();
			gravity.setup (PhysicsCounter.d270, (int) (0.1 * PhysicsCounter.ratial));
			Wall bWall1 = new Wall (50, 238, 0, -225, 125, null);
			Wall dWall = new Wall (20, 192, 1, 206, 117, null);
			Wall eWall = new Wall (334, 28, 3, 31, 306, null);
			Line topLine = new Line (122, 288, 134, -94, 135, false, null);
			Line topLine2 = new Line (122, 288, -136, -94, 45, true, null);
			int index = 0;
			for (int i = 0; i < 6; i ++) {
				for (int j = 0; j < 6; j ++) {
					Fields tmpr = new Fields (300 - 100 * j, 300 - 100 * i);
					tmpr.forceAddBarrier (bWall1);
					tmpr.forceAddBarrier (dWall);
					tmpr.forceAddBarrier (eWall);
					tmpr.forceAddBarrier (topLine);
					tmpr.forceAddBarrier (topLine2);
					fields [index] = tmpr;
					index++;
				}
			}
			for (int i = 0; i < pins.Length; i ++) {
				Pin pin = new Pin (20, 20, pins [i].transform.localPosition.x, pins [i].transform.localPosition.y, i, null);
				for (int j = 0; j < 36; j ++) {
					fields [j].judgeCollect (pin);
				}
			}
			for (int i = 0; i < holes.Length; i ++) {
				Hole hole = new Hole (32, 32, holes [i].transform.localPosition.x, holes [i].transform.localPosition.y, 0.3f, i, null, this);
				for (int j = 0; j < 36; j ++) {
					fields [j].judgeCollect (hole);
				}
			}
		}

		private void Update () {	// 每幀跑之
			if (threadRun) {
				currentStatus.text = force + string.Empty; 
			} else {
				currentStatus.text = force + ",運算結束";
			}
			// Labels show the current force and how many forces each bucket holds.
			force0Status.text = force0 [0].Count + "," + force0 [1].Count + "," + force0 [2].Count + "," 
													+ force0 [3].Count + "," + force0 [4].Count + "," + force0 [5].Count + "," 
													+ force0 [6].Count + "," + force0 [7].Count + "," + force0 [8].Count + "," 
													+ force0 [9].Count + "," + force0 [10].Count + "," + force0 [11].Count + "," 
													+ force0 [12].Count + "," + force0 [13].Count + "," + force0 [14].Count + "," 
													+ force0 [15].Count + "," + force0 [16].Count + "," + force0 [17].Count + "," 
													+ force0 [18].Count + "," + force0 [19].Count + "," + force0 [20].Count;
			// Runs up to 10000 ticks per frame while the sweep is active; threadRun is just a flag
			// checked here.
			for (int i = 0; i < 10000; i ++) {
				if (threadRun) {
					phyTick ();	// 跑之
				}
			}
		}
		void Start () {	// 起頭
			for (int i = 0; i < force0.Length; i++) {
				force0 [i] = new List<int> ();
			}
			// The sweep starts at `from` and advances one force at a time.
			threadRun = true;
			force = from;
			hitBall (force);
		}
		/// <summary>
		/// Launches with the force field rather than iforce; both callers pass that field.
		/// </summary>
		public void hitBall (int iforce) {	// 初速力道
			ball.x = (int) (263 * PhysicsCounter.ratial);
			ball.y = (int) (-160 * PhysicsCounter.ratial);
			ball.force.setup (PhysicsCounter.d90, force);
			restrictTick = 0;
			ball.status = GameConst.GO;
		}
		/// <summary>
		/// Same states as OrthWorld.phyTick under GameConst names. 74 * 74 and 63 * 63 here equal
		/// the 5476 and 3969 written there.
		/// </summary>
		private void phyTick () {
			if (ball.status == GameConst.GO) {	// 初速用 轉為1
				restrictTick++;
				if (ball.y < -160 * PhysicsCounter.ratial) {
					ball.x = (int) (263 * PhysicsCounter.ratial);
					ball.y = (int) (-160 * PhysicsCounter.ratial);
					ball.status = GameConst.LOST;
				} else if (ball.y < 176f * PhysicsCounter.ratial) {
					ball.addForce (gravity);
					ball.x = (int) (263 * PhysicsCounter.ratial);
					ball.regularInteraction (null);
				} else if (ball.y >= 176 * PhysicsCounter.ratial) {
					ball.force.setQuantity ((int) (ball.force.quantity * 0.92));
					ball.addForce (gravity);
					tempc = ball.x;
					tempd = ball.y;
					ball.regularInteraction (null);
					tempa = ball.y / PhysicsCounter.ratial - 176;
					if (tempa > 74) {
						ball.x = (int) tempc;
						ball.y = (int) tempd;
						int idegree = (int) (Math.Atan2 (deltay, deltax) * PhysicsCounter.ratial);
						if (idegree < 2.9f * PhysicsCounter.ratial) {
							idegree = (int) (2.9f * PhysicsCounter.ratial);
						}
						ball.force.setup (idegree, (int) (Math.Sqrt (deltax * deltax + deltay * deltay)));
						ball.force.setQuantity ((int) (ball.force.quantity * 0.7));
						ball.regularInteraction (null);
						ball.status = GameConst.JOURNEY;
						return;
					}
					tempb = Math.Sqrt ((1 - tempa * tempa / (74 * 74)) * (63 * 63));
					ball.x = (int) ((tempb + 200) * PhysicsCounter.ratial);
					deltax = ball.x - tempc;
					deltay = ball.y - tempd;
					if (deltay < 0) {
						ball.status = GameConst.CLASH2;
					}
				}
			} else if (ball.status == GameConst.JOURNEY) {
				restrictTick++;
				ball.addForce (gravity);
				ball.regularInteraction (getBarriers (ball));
				if (ball.x > 237 * PhysicsCounter.ratial) {
					ball.status = GameConst.FINISH;
				}
				if (ball.y < -261 * PhysicsCounter.ratial) {
					ball.status = GameConst.END_OF_PATH;
				}
			} else if (ball.status == GameConst.CLASH2) {
				restrictTick++;
				if (ball.y <= -160 * PhysicsCounter.ratial) {
					ball.x = (int) (263 * PhysicsCounter.ratial);
					ball.y = (int) (-160 * PhysicsCounter.ratial);
					ball.status = GameConst.LOST;
				} else if (ball.y < 160 * PhysicsCounter.ratial) {
					ball.addForce (gravity);
					ball.x = (int) (263 * PhysicsCounter.ratial);
					ball.regularInteraction (null);
				} else {
					ball.addForce (gravity);
					ball.regularInteraction (getBarriers (ball));
				}
			} else if (ball.status == GameConst.END) {
				pathEnd (GameConst.END);
			} else if (ball.status == GameConst.FINISH) {
				pathEnd (GameConst.FINISH);
			} else if (ball.status == GameConst.LOST) {
				pathEnd (GameConst.LOST);
			} else if (ball.status == GameConst.END_OF_PATH) {
				pathEnd (GameConst.END_OF_PATH);
			}
			// The 800-tick cap ends the shot as FINISH, which moves on to the next force without
			// recording it.
			if (restrictTick > 800) {
				ball.status = GameConst.FINISH;
			}
		}
		/// <summary>
		/// LOST and FINISH record nothing. END_OF_PATH files the force in bucket 20, and END in the
		/// bucket of the hole last reported by inHole, each only while that bucket is below
		/// setLimit.
		/// </summary>
		public virtual void pathEnd (int status) {
			if (status == GameConst.LOST) {
			} else if (status == GameConst.END_OF_PATH) {
				if (force0[20].Count < setLimit) {
					force0 [20].Add (force);
				}
				// over is true only when all 21 buckets hold exactly setLimit forces. The sweep
				// then stops and logs lines such as forceLevel2[4]= new int[] {57,58,61}; and
				// returns without launching again.
				bool over = true;
				for (int i = 0; i < force0.Length; i ++) {
					over &= (force0 [i].Count == setLimit);
				}

				if (over) {
					threadRun = false;
					string strin = string.Empty;
					for (int i = 0; i < force0.Length; i ++) {
						List<int> tmpr = force0 [i];
						string vara = "forceLevel" + forceNumber + "[" + i + "]= new int[] {";
						string varb = string.Empty;

						for (int j = 0; j < tmpr.Count; j ++) {
							varb += tmpr [j] + ",";
						}
						varb = varb.Substring (0, varb.Length - 1);
						strin += vara + varb + "};\r\n";
					}
					Debug.Log (strin);
					return;
				}
			} else if (status == GameConst.END) {	// 洞口編號
				if (force0[currentInHole].Count < setLimit) {
					force0 [currentInHole].Add (force);
				}
				bool over = true;
				for (int i = 0; i < force0.Length; i ++) {
					over &= (force0 [i].Count == setLimit);
				}

				if (over) {
					threadRun = false;
					string strin = string.Empty;
					for (int i = 0; i < force0.Length; i ++) {
						List<int> tmpr = force0 [i];
						string vara = "forceLevel" + forceNumber + "[" + i + "]= new int[] {";
						string varb = string.Empty;

						for (int j = 0; j < tmpr.Count; j ++) {
							varb += tmpr [j] + ",";
						}
						varb = varb.Substring (0, varb.Length - 1);
						strin += vara + varb + "};\r\n";
					}
					Debug.Log (strin);
					return;
				}
			}
			// Parks the ball, then launches force + 1. Once force reaches `to`, the sweep stops
			// without logging.
			ball.status = GameConst.BALL_ENDOFPATH;
			if (force < to) {
				force++;
				hitBall (force);
			} else {
				threadRun = false;
			}
		}
		/// <summary>
		/// Hole calls this just before the ball's status becomes END, so pathEnd reads the correct
		/// hole.
		/// </summary>
		public virtual void inHole (int holeNumber) {
			currentInHole = holeNumber;
		}
		public void touchHole (int holeNumber) {	// 球撞到洞的處理常式
		}
		public void touchPin (int pinNumber) {
		}

		public void holeGravity () {

		}
		public void touchLine () {
		}

		/// <summary>
		/// Same cell choice as OrthWorld.getBarriers; 5 * 1000000 is 50 units scaled.
		/// </summary>
		public List<PhysicsObject> getBarriers (Ball cball) {	// 將圖拆成36塊其中一塊
			for (int i = 0; i < pins.Length; i ++) {
				pins [i].alpha = 0;
			}
			for (int i = 0; i < holes.Length; i ++) {
				holes [i].alpha = 0;
			}
			if (cball.x > 5 * 1000000) {	// x 36塊
				if (cball.x > 25 * 1000000) {
					if (cball.y > 5 * 1000000) {	// y36塊
						if (cball.y > 25 * 1000000) {
							return fields [0].barriers;
						} else if (cball.y > 15 * 1000000) {
							return fields [6].barriers;
						} else {
							return fields [12].barriers;
						}
					} else if (cball.y > -5 * 1000000) {
						return fields [18].barriers;
					} else if (cball.y > -15 * 1000000) {
						return fields [24].barriers;
					} else {
						return fields [30].barriers;
					}
				} else if (cball.x > 15 * 1000000) {
					if (cball.y > 5 * 1000000) {	// y36塊
						if (cball.y > 25 * 1000000) {
							return fields [1].barriers;
						} else if (cball.y > 15 * 1000000) {
							return fields [7].barriers;
						} else {
							return fields [13].barriers;
						}
					} else if (cball.y > -5 * 1000000) {
						return fields [19].barriers;
					} else if (cball.y > -15 * 1000000) {
						return fields [25].barriers;
					} else {
						return fields [31].barriers;
					}
				} else if (cball.y > 5 * 1000000) {	// y36塊
					if (cball.y > 25 * 1000000) {
						return fields [2].barriers;
					} else if (cball.y > 15 * 1000000) {
						return fields [8].barriers;
					} else {
						return fields [14].barriers;
					}
				} else if (cball.y > -5 * 1000000) {
					return fields [20].barriers;
				} else if (cball.y > -15 * 1000000) {
					return fields [26].barriers;
				} else {
					return fields [32].barriers;
				}
			} else if (cball.x > -5 * 1000000) {// x 36塊
				if (cball.y > 5 * 1000000) {	// y36塊
					if (cball.y > 25 * 1000000) {
						return fields [3].barriers;
					} else if (cball.y > 15 * 1000000) {
						return fields [9].barriers;
					} else {
						return fields [15].barriers;
					}
				} else if (cball.y > -5 * 1000000) {
					return fields [21].barriers;
				} else if (cball.y > -15 * 1000000) {
					return fields [27].barriers;
				} else {
					return fields [33].barriers;
				}
			} else if (cball.x > -15 * 1000000) {
				if (cball.y > 5 * 1000000) {	// y36塊
					if (cball.y > 25 * 1000000) {
						return fields [4].barriers;
					} else if (cball.y > 15 * 1000000) {
						return fields [10].barriers;
					} else {
						return fields [16].barriers;
					}
				} else if (cball.y > -5 * 1000000) {
					return fields [22].barriers;
				} else if (cball.y > -15 * 1000000) {
					return fields [28].barriers;
				} else {
					return fields [34].barriers;
				}
			} else if (cball.y > 5 * 1000000) {	// y36塊
				if (cball.y > 25 * 1000000) {
					return fields [5].barriers;
				} else if (cball.y > 15 * 1000000) {
					return fields [11].barriers;
				} else {
					return fields [17].barriers;
				}
			} else if (cball.y > -5 * 1000000) {
				return fields [23].barriers;
			} else if (cball.y > -15 * 1000000) {
				return fields [29].barriers;
			} else {
				return fields [35].barriers;
			}
		}
	}
}
