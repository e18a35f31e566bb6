/*
 * Sweeps a launch force from `from` to `to`, simulating one ball per force and recording which of
 * 16 holes each force ends in. Start creates the per-hole lists and launches the first ball.
 * Update shows progress and runs up to 10000 ticks per frame while threadRun is set. phyTick is a
 * state machine on balls.status: 1 is rising in the lane and over the curved top, 2 and 4 are
 * falling, and 7 is settling into a hole. It hands the end states 3, 5 and 6 to pathEnd, which
 * stores the force, relaunches with force + 1, and logs all lists as array initializers once every
 * hole holds setLimit forces.
 */
using System.Collections.Generic;
using UnityEngine;
using Game26;

namespace Game15
{
	public class PureCounter : MonoBehaviour
	{
		public UISprite[] pins;
		public UILabel currentStatus;
		public UILabel force0Status;
		public int from;
		public int to;
		public int forceNumber;
		public int setLimit;

		private Ball balls = new Ball();

		private DirectionVector gravity;

		private List<PhysicsObject> barriers = new List<PhysicsObject>();
		/// <summary>
		/// One list per hole index 0 to 15, each collecting the forces whose ball settled in that
		/// hole, up to setLimit entries; the lists are created in Start, so Update and pathEnd
		/// depend on Start having run.
		/// </summary>
		private List<int>[] force0 = new List<int>[16];

		/// <summary>
		/// Ticks since the current launch; once it passes 1200 the ball is forced to status 5, so a
		/// ball that never reaches an end state still ends its run.
		/// </summary>
		private int restrictTick;

		private int force;
		/// <summary>
		/// Gates both the tick loop in Update and the status text; cleared when every hole is full
		/// or the run at force `to` has ended.
		/// </summary>
		private bool threadRun;

		// Use this for initialization
		private void Awake()
		{
			gravity = new DirectionVector();
			// Gravity points along d270 with quantity 0.07 in the scaled integer units of
			// PhysicsCounter.ratial, and is added to the ball's force on every tick of the moving
			// states.
			gravity.setup(PhysicsCounter.d270, (int)((0.07) * PhysicsCounter.ratial));

			// Three walls bound the field, then one Pin per sprite in pins is placed at that
			// sprite's local position, so pins must be assigned before Awake runs.
			barriers.Add(new Wall(10, 380, 0, -208, -97, null));
			barriers.Add(new Wall(10, 380, 1, 300, -97, null));
			barriers.Add(new Wall(380, 10, 3, 61, 221, null));
			for (int i = 0; i < pins.Length; i++)
			{
				Pin temp = new Pin(5, 5, pins[i].transform.localPosition.x, pins[i].transform.localPosition.y, i, null);
				barriers.Add(temp);
			}
		}

		// Update is called once per frame
		private void Update()
		{
			if (threadRun)
				currentStatus.text = force + string.Empty;
			else
				currentStatus.text = force + ",運算結束";

			force0Status.text = force0[0].Count + "," + force0[1].Count + "," + force0[2].Count + "," + force0[3].Count + "," + force0[4].Count + "," + force0[5].Count + "," + force0[6].Count + "," + force0[7].Count + "," + force0[8].Count + "," + force0[9].Count + "," + force0[10].Count + "," + force0[11].Count + "," + force0[12].Count + "," + force0[13].Count + "," + force0[14].Count + "," + force0[15].Count;
			// Up to 10000 physics ticks run per frame; threadRun is rechecked on each tick, so the
			// rest of the frame idles once pathEnd stops the sweep.
			for (int i = 0; i < 10000; i++)
			{
				if (threadRun)
					phyTick();
			}
		}

		private void Start()
		{
			for (int i = 0; i < force0.Length; i++)
				force0[i] = new List<int>();

			threadRun = true;
			force = from;
			hitBall(force);
		}

		public void threadtick()
		{
		}

		public void hitBall(int iforce)
		{
			// Puts the ball at the foot of the launch lane (317, -275 before scaling), aimed along
			// d90 with the force field as quantity, which callers set first; decideHole 999 is
			// above 15, which status 7 treats as no hole chosen yet.
			balls.x = (int)(317 * PhysicsCounter.ratial);
			balls.y = (int)(-275 * PhysicsCounter.ratial);
			balls.force.setup(PhysicsCounter.d90, force);
			balls.status = 1;
			balls.decideHole = 999;
			balls.nextReady = false;
			balls.hooked = true;
			restrictTick = 0;
		}

		/// <summary>
		/// Scratch values for the curved top of the lane; deltax and deltay keep the last per-tick
		/// step along the curve and are read when the ball leaves it.
		/// </summary>
		private double tempa, tempb, deltax, deltay, tempc, tempd;

		private void phyTick()
		{
			if (balls.hooked)
			{
				restrictTick++;
				if (balls.status == 1)
				{
					// Status 1: a ball that drops below the lane foot is reset there and ends as
					// status 6.
					if (balls.y < (-280) * PhysicsCounter.ratial)
					{
						balls.x = (int)(317 * PhysicsCounter.ratial);
						balls.y = (int)(-280 * PhysicsCounter.ratial);
						balls.status = 6;
					}
					else if (balls.y < 95 * PhysicsCounter.ratial)
					{
						// In the straight lane x is pinned to 317 and no barriers are passed, so
						// only gravity and the force move the ball.
						balls.addForce(gravity);
						balls.x = (int)(317 * PhysicsCounter.ratial);
						balls.regularInteraction(null);
					}
					else if (balls.y >= 95 * PhysicsCounter.ratial)
					{
						// At or above 95 the force is damped by 8% per tick while the ball follows
						// the curved top.
						balls.force.setQuantity((int)(balls.force.quantity * 0.92));
						balls.addForce(gravity);
						tempc = balls.x;
						tempd = balls.y;
						balls.regularInteraction(null);
						tempa = balls.y / PhysicsCounter.ratial - 95;
						// Past 91 units above 95 the ball leaves the curve: its previous position
						// is restored, and it is relaunched along the last step (atan2 in radians
						// times ratial, held to at least 2.9 times ratial), with the step's length
						// cut to 70%.
						if (tempa > 91)
						{
							balls.x = (int)tempc;
							balls.y = (int)tempd;

							int i = (int)(System.Math.Atan2(deltay, deltax) * PhysicsCounter.ratial);

							if (i < 2.9f * PhysicsCounter.ratial)
								i = (int)(2.9f * PhysicsCounter.ratial);

							balls.force.setup(i, (int)System.Math.Sqrt(deltax * deltax + deltay * deltay));

							balls.force.setQuantity((int)(balls.force.quantity * 0.7));
							balls.regularInteraction(null);

							balls.status = 2;
							return;
						}
						else
						{
							// Keeps the ball on an ellipse with semi-axes 67 across and 95 up: for
							// tempa 0, tempb is 67 and x is 317; for tempa 57, 1 - 0.36 = 0.64, so
							// tempb = 53.6 and x is 303.6 (all before scaling).
							tempb = System.Math.Sqrt((1 - (tempa * tempa) / (95 * 95))
													  * (67 * 67));

							balls.x = (int)((tempb + 250) * PhysicsCounter.ratial);

							deltax = balls.x - tempc;
							deltay = balls.y - tempd;

							// A negative vertical step means the ball is sliding back down the
							// curve, so it is turned to d180 and handled as status 4.
							if (deltay < 0)
							{
								balls.force.setDirection(PhysicsCounter.d180);
								balls.status = 4;
							}
						}
					}
				}
				else if (balls.status == 2)
				{
					balls.addForce(gravity);
					balls.regularInteraction(barriers);

					// Status 2 collides with barriers; reaching the upper right ends the run as
					// status 5, and falling below -210 hands the ball to the hole logic of status
					// 7.
					if (balls.x > (274) * PhysicsCounter.ratial && balls.y > (152) * PhysicsCounter.ratial)
						balls.status = 5;
					if (balls.y < (-210) * PhysicsCounter.ratial)
					{
						balls.status = 7;
					}
				}
				else if (balls.status == 4)
				{
					// Status 4 mirrors status 1 for a ball rolling back: the lane foot gives
					// status 6, the straight part pins x, and above 95 the ball moves among the
					// barriers.
					if (balls.y <= (-280) * PhysicsCounter.ratial)
					{
						balls.x = (int)(317 * PhysicsCounter.ratial);
						balls.y = (int)(-275 * PhysicsCounter.ratial);
						balls.status = 6;
					}
					else if (balls.y < 95 * PhysicsCounter.ratial)
					{
						balls.addForce(gravity);
						balls.x = (int)(317 * PhysicsCounter.ratial);
						balls.regularInteraction(null);
					}
					else
					{
						balls.addForce(gravity);
						balls.regularInteraction(barriers);
					}
				}
				else if (balls.status == 3)
				{
					pathEnd(3);
				}
				else if (balls.status == 5)
				{
					pathEnd(5);
				}
				else if (balls.status == 6)
				{
					pathEnd(6);
				}
				else if (balls.status == 7)
				{
					balls.addForce(gravity);
					balls.regularInteraction(barriers);
					// Above 15 means no hole is picked yet, so the first tick matches x against 16
					// windows about 10 units wide and 31 apart; for x = 30 (before scaling), 27 <
					// 30 < 37 gives hole 7, and a miss ends the run as status 5.
					if (balls.decideHole > 15)
					{
						if (balls.x > (-192) * PhysicsCounter.ratial && balls.x < (-180) * PhysicsCounter.ratial)
						{
							balls.decideHole = 0;
						}
						else if (balls.x > (-160) * PhysicsCounter.ratial && balls.x < (-150) * PhysicsCounter.ratial)
						{
							balls.decideHole = 1;
						}
						else if (balls.x > (-129) * PhysicsCounter.ratial && balls.x < (-119) * PhysicsCounter.ratial)
						{
							balls.decideHole = 2;
						}
						else if (balls.x > (-98) * PhysicsCounter.ratial && balls.x < (-88) * PhysicsCounter.ratial)
						{
							balls.decideHole = 3;
						}
						else if (balls.x > (-66) * PhysicsCounter.ratial && balls.x < (-56) * PhysicsCounter.ratial)
						{
							balls.decideHole = 4;
						}
						else if (balls.x > (-35) * PhysicsCounter.ratial && balls.x < (-25) * PhysicsCounter.ratial)
						{
							balls.decideHole = 5;
						}
						else if (balls.x > (-4) * PhysicsCounter.ratial && balls.x < (6) * PhysicsCounter.ratial)
						{
							balls.decideHole = 6;
						}
						else if (balls.x > (27) * PhysicsCounter.ratial && balls.x < (37) * PhysicsCounter.ratial)
						{
							balls.decideHole = 7;
						}
						else if (balls.x > (58) * PhysicsCounter.ratial && balls.x < (68) * PhysicsCounter.ratial)
						{
							balls.decideHole = 8;
						}
						else if (balls.x > (89) * PhysicsCounter.ratial && balls.x < (99) * PhysicsCounter.ratial)
						{
							balls.decideHole = 9;
						}
						else if (balls.x > (121) * PhysicsCounter.ratial && balls.x < (131) * PhysicsCounter.ratial)
						{
							balls.decideHole = 10;
						}
						else if (balls.x > (152) * PhysicsCounter.ratial && balls.x < (162) * PhysicsCounter.ratial)
						{
							balls.decideHole = 11;
						}
						else if (balls.x > (183) * PhysicsCounter.ratial && balls.x < (193) * PhysicsCounter.ratial)
						{
							balls.decideHole = 12;
						}
						else if (balls.x > (215) * PhysicsCounter.ratial && balls.x < (225) * PhysicsCounter.ratial)
						{
							balls.decideHole = 13;
						}
						else if (balls.x > (246) * PhysicsCounter.ratial && balls.x < (256) * PhysicsCounter.ratial)
						{
							balls.decideHole = 14;
						}
						else if (balls.x > (277) * PhysicsCounter.ratial && balls.x < (287) * PhysicsCounter.ratial)
						{
							balls.decideHole = 15;
						}
						else
						{
							balls.status = 5;
							return;
						}
					}
					else
					{
						// Once a hole is chosen, x is snapped to its center on every tick (hole 7
						// goes to 31), so only y keeps changing.
						if (balls.decideHole == 0)
							balls.x = (int)((-188) * PhysicsCounter.ratial);
						else if (balls.decideHole == 1)
							balls.x = (int)((-156) * PhysicsCounter.ratial);
						else if (balls.decideHole == 2)
							balls.x = (int)((-125) * PhysicsCounter.ratial);
						else if (balls.decideHole == 3)
							balls.x = (int)((-94) * PhysicsCounter.ratial);
						else if (balls.decideHole == 4)
							balls.x = (int)((-62) * PhysicsCounter.ratial);
						else if (balls.decideHole == 5)
							balls.x = (int)((-31) * PhysicsCounter.ratial);
						else if (balls.decideHole == 6)
							balls.x = (int)(0 * PhysicsCounter.ratial);
						else if (balls.decideHole == 7)
							balls.x = (int)((31) * PhysicsCounter.ratial);
						else if (balls.decideHole == 8)
							balls.x = (int)((62) * PhysicsCounter.ratial);
						else if (balls.decideHole == 9)
							balls.x = (int)((93) * PhysicsCounter.ratial);
						else if (balls.decideHole == 10)
							balls.x = (int)((125) * PhysicsCounter.ratial);
						else if (balls.decideHole == 11)
							balls.x = (int)((156) * PhysicsCounter.ratial);
						else if (balls.decideHole == 12)
							balls.x = (int)((187) * PhysicsCounter.ratial);
						else if (balls.decideHole == 13)
							balls.x = (int)((219) * PhysicsCounter.ratial);
						else if (balls.decideHole == 14)
							balls.x = (int)((250) * PhysicsCounter.ratial);
						else if (balls.decideHole == 15)
							balls.x = (int)((281) * PhysicsCounter.ratial);
					}
					// Dropping below -276 clamps y and ends the run as status 3, the only end
					// state that records a hole.
					if (balls.y < (-276) * PhysicsCounter.ratial)
					{
						balls.y = (int)((-276) * PhysicsCounter.ratial);
						balls.status = 3;
					}
				}

				// This is checked after the state branch, so the forced status 5 reaches pathEnd
				// on the next tick.
				if (restrictTick > 1200)
					balls.status = 5;
			}
		}

		public virtual void pathEnd(int status)
		{
			// Statuses 6 and 5 record nothing and go straight to the relaunch below.
			if (status == 6)
			{
			}
			else if (status == 3)
			{
				// A force is kept only while its hole's list is under setLimit; with setLimit 3, a
				// fourth force landing in hole 2 is dropped.
				if (force0[balls.decideHole].Count < setLimit)
					force0[balls.decideHole].Add(force);

				bool temp = true;
				for (int i = 0; i < force0.Length; i++)
					temp &= (force0[i].Count == setLimit);
				if (temp)
				{
					threadRun = false;

					string final = string.Empty;
					for (int o = 0; o < force0.Length; o++)
					{
						List<int> ll = force0[o];
						// Each hole becomes one line such as forceLevel2[5]= new int[] {a,b,c};
						// and the Substring trims the trailing comma.
						string strinit = "forceLevel" + forceNumber + "[" + o + "]= new int[] {";
						string data = string.Empty;
						int p = 0;
						while (p < ll.Count)
						{
							data += ll[p] + ",";
							p++;
						}
						data = data.Substring(0, data.Length - 1);

						final += strinit + data + "};\r\n";
					}
					Debug.Log(final);
					// Returns with the ball still hooked; Update no longer ticks because threadRun
					// is false.
					return;
				}
			}
			balls.hooked = false;
			balls.status = 1024;
			balls.decideHole = 1024;
			// Advances the force by one until `to`; after the run at `to` the sweep stops even if
			// some holes are short.
			if (force < to)
			{
				force++;
				hitBall(force);
			}
			else
				threadRun = false;
		}

		public virtual void inHole(int holeNumber)
		{
		}

		public void touchHole(int holeNumber)
		{
		}

		public void touchPin(int pinNumber)
		{
		}

		public void holeGravity()
		{
		}

		public void touchLine()
		{
		}
	}
}
