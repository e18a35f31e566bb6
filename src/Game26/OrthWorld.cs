/*
 * Builds the playfield and runs the live ball simulation for NormalGameMgr. Awake creates the
 * walls, slanted lines, pins and holes as PhysicsObjects and files them into 36 overlapping Fields
 * cells, so each tick tests only barriers near the ball. Update runs three phyTick steps per frame
 * and copies the ball's scaled position onto the hooked sprite. phyTick is a state machine on
 * ball.status covering the launch lane and curved top guide, free flight, falling back, and
 * endings handed to pathEnd. Barrier callbacks (getHit, inHole, gravityEffect) route through
 * OrthWorld to the light machine and the game manager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game26{
	/// <summary>
	/// Velocity in PhysicsCounter's fixed-point scheme: dx, dy and quantity are scaled by ratial,
	/// and degree is radians times ratial (d360 is 628318). setup keeps the polar and Cartesian
	/// fields in step.
	/// </summary>
	public class DirectionVector{
		public int dx;
		public int dy;
		public int degree;
		public int quantity;

		public DirectionVector(){
		}

		/// <summary>
		/// A negative quantity leaves the vector unchanged. Angles above d360 wrap by modulo. A
		/// negative angle gets d360 added once, so -d90 becomes d270. d360 itself is kept as is.
		/// </summary>
		public void setup(int idegree, int iquantity){
			if (iquantity < 0) {
				return;
			}
			if (idegree > PhysicsCounter.d360) {
				idegree %= PhysicsCounter.d360;
			}else if (idegree < 0) {
				idegree += PhysicsCounter.d360;
			}
			PhysicsCounter.setVector (this, idegree, iquantity);
		}

		public void add( DirectionVector outerVector){
			PhysicsCounter.addVector (this, outerVector);
		}

		/// <summary>
		/// Changes speed while keeping the heading; dx and dy are recomputed through setup.
		/// </summary>
		public void setQuantity(int newQuantity){
			setup (degree, newQuantity);
		}
		public void setDirection(int newDirection){
			setup (newDirection, quantity);
		}
	}

	//一般球
	public class Ball:PhysicsObject{
		/// <summary>
		/// Circle collider (type 1), 26 units across like a fresh ball sprite: halfWidth 13 units,
		/// which is 1300000 scaled.
		/// </summary>
		public Ball(){
			cliderType = 1;	//interObject

			halfWidth = (int)(26f * PhysicsCounter.ratial / 2);
			halfHeight = (int)(26f * PhysicsCounter.ratial / 2);
		}
	}
	
	/// <summary>
	/// Attracting collider (type 4). Its callbacks go to the OrthWorld owner, the PureCounter
	/// owner, or both, depending on which was passed; gravityEffect reaches only the OrthWorld one.
	/// A gravity of 0.3 becomes 30000 scaled.
	/// </summary>
	sealed class Hole : PhysicsObject{
		public int index = 0;
		public OrthWorld mother = null;
        public PureCounter omother = null;
		public Hole(int width, int height, float ix, float iy, float igravity, int iindex, OrthWorld imother, PureCounter iomother){
			mother = imother;
            omother = iomother;
			index = iindex;
			cliderType = 4;	//holeObject
			gravity = (int)(igravity * PhysicsCounter.ratial);
			halfWidth = (int)(width * PhysicsCounter.ratial / 2);
			halfHeight = (int)(height * PhysicsCounter.ratial / 2);
			x = (int)(ix * PhysicsCounter.ratial);
			y = (int)(iy * PhysicsCounter.ratial);
		}
		public override void getHit(){
			if (mother != null) {
				mother.touchHole (index);
			}
		}
		public override void inHole(){
			if (mother != null) {
				mother.inHole (index);
			}
            if (omother != null)
            {
                omother.inHole(index);
            }
        }
		public override void gravityEffect(){
			if (mother != null) {
				mother.holeGravity ();
			}
		}
	}
	
	/// <summary>
	/// Slanted wall (type 3) defined by a diagonal of its bounding box, with left choosing which
	/// diagonal. PhysicsCounter.collision tests the ball's y against y = linePA/ratial * x/ratial +
	/// linePB/ratial. For line0 (122×288 at 134, -94, not left) the diagonal runs from (73, -238)
	/// to (195, 50). That gives slope 288/122 ≈ 2.36 and intercept -94 - 2.36×134 ≈ -410.
	/// </summary>
	sealed class Line : PhysicsObject{
		public OrthWorld mother = null;
		public Line(int width, int height, int ix, int iy, int normalDegree, bool left, OrthWorld imother){
			mother = imother;
			// Degrees converted to scaled radians: 135 gives about 235619.
			normal = (int)(normalDegree / 180f * Math.PI * PhysicsCounter.ratial);
			cliderType = 3;	//lineObject
			halfWidth = (int)(width * PhysicsCounter.ratial / 2);
			halfHeight = (int)(height * PhysicsCounter.ratial / 2);
			x = (int)(ix * PhysicsCounter.ratial);
			y = (int)(iy * PhysicsCounter.ratial);
			float maxX, minX, maxY, minY;
			if (left) {
				maxX = (x - halfWidth);
				maxY = (y + halfHeight);
				minX = (x + halfWidth);
				minY = (y - halfHeight);
			} else {
				maxX = (x - halfWidth);
				maxY = (y - halfHeight);
				minX = (x + halfWidth);
				minY = (y + halfHeight);
			}

			float a = (minY - maxY) / (minX - maxX);
			float b = y / PhysicsCounter.ratial - (a * (x / PhysicsCounter.ratial));
			linePA = (int)(a * PhysicsCounter.ratial);
			linePB = (int)(b * PhysicsCounter.ratial);
		}
		public override void getHit(){
			if (mother != null) {
				mother.touchLine ();
			}
		}
	}
	
	public class OrthWorld : UnityEngine.MonoBehaviour{
		public UISprite ballPic;
		public UISprite[] pins;
		public UISprite[] holes;
		public CercleLightMachina cercleLight;
		public LightEffect[] lightPins;
		public LightEffect[] lightHoles;
		public NormalGameMgr grandmom;
		/// <summary>
		/// Constant pull added to the ball each tick: 0.1 unit per tick downward (d270), 10000
		/// scaled.
		/// </summary>
		DirectionVector gravity = null;
		UnityEngine.Vector3 ballPosition = new UnityEngine.Vector3(0, 0, 0);
		Ball ball = new Ball();
		/// <summary>
		/// Scratch for the curved top guide. tempc/tempd hold the position before a step and
		/// deltax/deltay the last step, which aims the ball when it leaves the guide.
		/// </summary>
		double tempa = 0;
		double tempb = 0;
		double deltax = 0;
		double deltay = 0;
		double tempc = 0;
		double tempd = 0;
		/// <summary>
		/// Barrier cells, row-major from the top right: index i*6+j is centred on (300-100j,
		/// 300-100i).
		/// </summary>
		public Fields[] fields = new Fields[36];
		/// <summary>
		/// Ticks since launch; past 800 the shot is forced to end.
		/// </summary>
		int restrictTick = 0;
		/// <summary>
		/// Frame counter used to throttle pin sounds.
		/// </summary>
		long ticker = 0;
		long lastPlaySound = 0;
		/// <summary>
		/// Every cell gets all five walls and lines unconditionally, then only the pins and holes
		/// inside its ±100-unit window. Pin and hole positions are read from their sprites' local
		/// positions, so the sprites must be placed before Awake runs.
		/// </summary>
		void Awake(){
			gravity = new DirectionVector ();
			gravity.setup (PhysicsCounter.d270, (int)(0.1 * PhysicsCounter.ratial));

			Wall wall0 = new Wall (50, 238, 0, -225, 125, this);
			Wall wall1 = new Wall (20, 192, 1, 206, 117, this);
			Wall wall2 = new Wall (334, 28, 3, 31, 306, this);
			Line line0 = new Line (122, 288, 134, -94, 135, false, this);
			Line line1 = new Line (122, 288, -136, -94, 45, true, this);

			int fieldcount = 0;
			for(int i = 0; i < 6; i ++){
				for (int j = 0; j < 6; j ++) {
					Fields tempfields;
					tempfields = new Fields (300 - 100 *  j, 300 - 100 *  i);
					tempfields.forceAddBarrier (wall0);
					tempfields.forceAddBarrier (wall1);
					tempfields.forceAddBarrier (wall2);
					tempfields.forceAddBarrier (line0);
					tempfields.forceAddBarrier (line1);
					fields [fieldcount] = tempfields;
					fieldcount ++;
				}
			}
			for (int i = 0; i < pins.Length; i++) {
				Pin tempPin = new Pin (20, 20, pins[i].transform.localPosition.x, pins[i].transform.localPosition.y, i, this);
				for(int j = 0; j < 36; j ++){
					fields [j].judgeCollect (tempPin);
				}
			}
			for (int i = 0; i < holes.Length; i++) {
				Hole tempHole = new Hole (32, 32, holes[i].transform.localPosition.x, holes[i].transform.localPosition.y, 0.3f, i, this, null);
				for(int j = 0; j < 36; j ++){
					fields [j].judgeCollect (tempHole);
				}
			}
			cercleLight.setupHoleLights (lightHoles);
		}

		public void standby(){
			cercleLight.standby ();
		}
		public void hookBall(UISprite iballPic, int iforce){
			ballPic = iballPic;
			hitBall (iforce);
		}
		public void unhookBall(){
			ballPic = null;
		}
		void syncBall(){
			if (ballPic == null) {
				return;
			}
			ballPosition.x = (float)(ball.x / PhysicsCounter.ratial);
			ballPosition.y = (float)(ball.y / PhysicsCounter.ratial);
			ballPic.transform.localPosition = ballPosition;
		}
		/// <summary>
		/// Three physics steps per rendered frame, so the 800-tick cap ends a shot after about 267
		/// frames.
		/// </summary>
		void Update(){
			ticker ++;
			phyTick ();
			phyTick ();
			phyTick ();
			syncBall ();
		}
		/// <summary>
		/// Status 1 covers the launch lane and top guide. Below -160 the ball has dropped back to
		/// the launch point and ends as 6. Below 176 it rises straight up the lane, pinned at x
		/// 263. Above that it follows the guide curve.
		/// </summary>
		void phyTick(){
			if(ball.status == 1){
				restrictTick ++;
				if (ball.y < -160 * PhysicsCounter.ratial) {
					//special for dropping case (after hole, wait a sec to drop)
					ball.x = (int)(263 * PhysicsCounter.ratial);
					ball.y = (int)(-160 * PhysicsCounter.ratial);
					ball.status = 6;
				} else if (ball.y < 176 * PhysicsCounter.ratial) {
					ball.addForce (gravity);
					ball.x = (int)(263 * PhysicsCounter.ratial);
					ball.regularInteraction (null);
				} else if (ball.y >= 176 * PhysicsCounter.ratial) {

					// On the guide, speed is cut to 92% each tick before gravity is added.
					ball.force.setQuantity ((int)(ball.force.quantity  * 0.92));
					ball.addForce (gravity);
					tempc = ball.x;
					tempd = ball.y;
					ball.regularInteraction (null);
					tempa = ball.y / PhysicsCounter.ratial - 176;
					// Past the guide's top (y above 250) the last step is undone. The ball is
					// re-aimed along that step's direction, at no less than 2.9 radians and 70% of
					// the step's length, then released into free flight.
					if (tempa > 74) {
						ball.x = (int)tempc;
						ball.y = (int)tempd;
						int gotDegree = (int)(Math.Atan2 (deltay, deltax) * PhysicsCounter.ratial);
						if (gotDegree < (float)(2.9 * PhysicsCounter.ratial)) {
							gotDegree = (int)(2.9 * PhysicsCounter.ratial);
						}
						ball.force.setup (gotDegree, (int)(Math.Sqrt(deltax * deltax + deltay * deltay)));
						ball.force.setQuantity ((int)(ball.force.quantity * 0.7));
						ball.regularInteraction (null);
						ball.status = 2;
						return;
					}
					//Here we use 3969 (63 radius) instead of 1225 (35 radius)to make it compatible with Perspaeocollider's ball(1 pixle) daimeter.
					tempb = Math.Sqrt((1-tempa * tempa / 5476) * 3969);	
					// x lies on the ellipse x = 200 + 63·sqrt(1 - a²/74²), where a = y - 176. a =
					// 0 gives 263, the lane's x, and a = 74 gives 200, so the guide bends the ball
					// leftward as it climbs.
					ball.x = (int)((tempb + 200) * PhysicsCounter.ratial);
					deltax = ball.x - tempc;
					deltay = ball.y - tempd;
					// A step that lowered the ball means it is falling back down the guide; status
					// 4 handles the return.
					if(deltay < 0){
						ball.status = 4;
					}
				}
			}else if(ball.status == 2){
				//climb above obstacle.
				restrictTick ++;
				// Status 2 is free flight against the barriers of the ball's cell. Passing x 237
				// ends the shot as 5; falling below -261 ends it as 7.
				ball.addForce (gravity);
				ball.regularInteraction (getBarriers (ball));
				if (ball.x > 237 * PhysicsCounter.ratial) {
					ball.status = 5;
				}
				if (ball.y < -261 * PhysicsCounter.ratial) {
					//hit boundary dropping.
					ball.status = 7;
				}
			}else if(ball.status == 4){
				// Status 4 is falling back. Above 160 the ball still collides. Between -160 and
				// 160 it is pinned to the lane. At -160 it is placed at the launch point and ends
				// as 6, so the same ball is shot again.
				restrictTick ++;
				if (ball.y <= -160 * PhysicsCounter.ratial) {
					////special for dropping case (after hole, wait a sec to drop)
					ball.x = (int)(263 * PhysicsCounter.ratial);
					ball.y = (int)(-160 * PhysicsCounter.ratial);
					ball.status = 6;
				}else if (ball.y < 160 * PhysicsCounter.ratial) {
					ball.addForce (gravity);
					ball.x = (int)(263 * PhysicsCounter.ratial);
					ball.regularInteraction (null);
				}else{
					ball.addForce (gravity);
					ball.regularInteraction (getBarriers (ball));
				}
			}else if(ball.status == 3){	//reach the wall after couple hits
				pathEnd (3);
			}else if(ball.status == 5){
				pathEnd (5);
			}else if(ball.status == 6){
				pathEnd (6);
			}else if(ball.status == 7){
				pathEnd (7);	
			}
			// The 800-tick cap applies in every status; only hitBall resets restrictTick.
			if (restrictTick > 800) {
				ball.status = 5;
			}
			return;
		}
		/// <summary>
		/// Places the ball at the launch point (263, -160), moving straight up at the given scaled
		/// speed, and restarts the tick cap.
		/// </summary>
		public void hitBall(int force){
			ballPosition.x = 263;
			ballPosition.y = -160;
			ball.x = (int)(ballPosition.x * PhysicsCounter.ratial);
			ball.y = (int)(ballPosition.y * PhysicsCounter.ratial);
			ball.force.setup (PhysicsCounter.d90, force);
			restrictTick = 0;
			ball.status = 1;
			syncBall ();
		}
		/// <summary>
		/// Halts the simulation by setting status 1024, which no phyTick branch handles. Endings 6
		/// and 7 re-hook the same ball through prepareOneBall(false); other endings only release
		/// the sprite.
		/// </summary>
		virtual public void pathEnd(int status){
			unhookBall ();
			ball.status = 1024;
			if (status == 6 || status == 7) {
				grandmom.prepareOneBall (false);
			}
		}
		/// <summary>
		/// Snaps the sprite onto the hole's position before the light machine is told.
		/// </summary>
		virtual public void inHole(int holeNumber){
			ballPosition.x = holes[holeNumber].transform.localPosition.x;
			ballPosition.y = holes[holeNumber].transform.localPosition.y;
			ballPic.transform.localPosition = ballPosition;
			cercleLight.ballInHole (holeNumber);
		}
		public void touchHole(int holeNumber){
			cercleLight.ballTouchHole (holeNumber);
		}
		public void touchPin(int pinNumber){
			if (pinNumber < lightPins.Length) {
				lightPins [pinNumber].touch ();
			}
			// Plays the pin sound only if more than two frames have passed since the last one, so
			// a burst of contacts sounds once.
			if (ticker - lastPlaySound > 2) {
				lastPlaySound = ticker;
				grandmom.playSound (9, false);
			}
		}
		public void holeGravity(){
			cercleLight.gravitySound ();
			grandmom.darkenCurrentBall ();
		}
		/// <summary>
		/// Shared by walls and slanted lines for their contact sound.
		/// </summary>
		public void touchLine(){
			AudioSource soundPlay = grandmom.playSound (8, false);
		}
		public void setCercleLight(int map){
			cercleLight.setLightByMap (map);
		}
		/// <summary>
		/// Used when restoring a round: lights the hole from the map, shades the current ball
		/// darkest and moves the given sprite into the hole.
		/// </summary>
		public void setBallToHoleLight(UISprite ball, int hole){
			cercleLight.setBallInHoleByMap (hole);
			grandmom.setBallToDarkest ();
			ballPosition.x = holes[hole].transform.localPosition.x;
			ballPosition.y = holes[hole].transform.localPosition.y;
			ball.transform.localPosition = ballPosition;
		}

		/// <summary>
		/// Chooses the cell whose 100-unit band holds the ball. For x: above 250 is column 0, above
		/// 150 column 1, above 50 column 2, above -50 column 3, above -150 column 4, otherwise
		/// column 5. Rows follow the same bands on y. A cell's list spans ±100 around its centre,
		/// reaching 50 units past its band, so barriers just over an edge are still tested. Each
		/// call also sets every pin and hole sprite's alpha to 0.
		/// </summary>
		public List<PhysicsObject> getBarriers(Ball cball){
			for (int ii = 0; ii < pins.Length; ii++) {
				pins [ii].alpha = 0;
			}
			for (int ii = 0; ii < holes.Length; ii++) {
				holes [ii].alpha = 0;
			}
			if (cball.x > 5000000) {	//5
				if (cball.x > 25000000) {	//25
					if (cball.y > 5000000) {	//5
						if (cball.y > 25000000) {
							return fields [0].barriers;
						}else if(cball.y > 15000000){
							return fields [6].barriers;
						}else{
							return fields [12].barriers;
						}
					}else if(cball.y > -5000000){
						return fields [18].barriers;
					}else if(cball.y > -15000000){
						return fields [24].barriers;
					}else{
						return fields [30].barriers;
					}
				}else if(cball.x > 15000000){	//15
					if (cball.y > 5000000) {	//5
						if (cball.y > 25000000) {
							return fields [1].barriers;
						}else if(cball.y > 15000000){
							return fields [7].barriers;
						}else{
							return fields [13].barriers;
						}
					}else if(cball.y > -5000000){
						return fields [19].barriers;
					}else if(cball.y > -15000000){
						return fields [25].barriers;
					}else{
						return fields [31].barriers;
					}
				}else{
					if (cball.y > 5000000) {	//5
						if (cball.y > 25000000) {
							return fields [2].barriers;
						}else if(cball.y > 15000000){
							return fields [8].barriers;
						}else{
							return fields [14].barriers;
						}
					}else if(cball.y > -5000000){
						return fields [20].barriers;
					}else if(cball.y > -15000000){
						return fields [26].barriers;
					}else{
						return fields [32].barriers;
					}
				}
			}else if(cball.x > -5000000){	//-5
				if (cball.y > 5000000) {	//5
					if (cball.y > 25000000) {
						return fields [3].barriers;
					}else if(cball.y > 15000000){
						return fields [9].barriers;
					}else{
						return fields [15].barriers;
					}
				}else if(cball.y > -5000000){
					return fields [21].barriers;
				}else if(cball.y > -15000000){
					return fields [27].barriers;
				}else{
					return fields [33].barriers;
				}	
			}else if(cball.x > -15000000){	//-15
				if (cball.y > 5000000) {	//5
					if (cball.y > 25000000) {
						return fields [4].barriers;
					}else if(cball.y > 15000000){
						return fields [10].barriers;
					}else{
						return fields [16].barriers;
					}
				}else if(cball.y > -5000000){
					return fields [22].barriers;
				}else if(cball.y > -15000000){
					return fields [28].barriers;
				}else{
					return fields [34].barriers;
				}
			}else{
				if (cball.y > 5000000) {	//5
					if (cball.y > 25000000) {
						return fields [5].barriers;
					}else if(cball.y > 15000000){
						return fields [11].barriers;
					}else{
						return fields [17].barriers;
					}
				}else if(cball.y > -5000000){
					return fields [23].barriers;
				}else if(cball.y > -15000000){
					return fields [29].barriers;
				}else{
					return fields [35].barriers;
				}
			}
		}
		
	}
		
	/// <summary>
	/// Fixed circular collider (type 1 with fixPoint), 20 units across. A ball bounces off it, and
	/// the pin reports its index.
	/// </summary>
	sealed class Pin : PhysicsObject{
		public int index = 0;
		public OrthWorld mother = null;
		public Pin(int width, int height, float ix, float iy, int iindex, OrthWorld imother){
			mother = imother;
			index = iindex;
			cliderType = 1;	//interObject
			fixPoint = true;
			halfWidth = (int)(width * PhysicsCounter.ratial / 2);
			halfHeight = (int)(height * PhysicsCounter.ratial / 2);
			x = (int)(ix * PhysicsCounter.ratial);
			y = (int)(iy * PhysicsCounter.ratial);
		}
		
		public override void getHit(){
			if (mother != null) {
				mother.touchPin (index);
			}
		}
	}
	
	/// <summary>
	/// Axis-aligned wall (type 2) whose face sets its normal: 0 gives 0, 1 gives d180, 2 gives d90,
	/// 3 gives d270.
	/// </summary>
	sealed class Wall : PhysicsObject{
		public OrthWorld mother = null;
		public Wall(int width, int height, int face, int ix, int iy, OrthWorld imother){
			mother = imother;
			cliderType = 2;	//wallObject
			halfWidth = (int)(width * PhysicsCounter.ratial / 2);
			halfHeight = (int)(height * PhysicsCounter.ratial / 2);
			if (face == 0) {	//left
				normal = 0;
			} else if (face == 1) {	//right
				normal = PhysicsCounter.d180;
			} else if(face == 2){	//up
				normal = PhysicsCounter.d90;
			}else if(face == 3){	//down
				normal = PhysicsCounter.d270;
			}
			x = (int)(ix * PhysicsCounter.ratial);
			y = (int)(iy * PhysicsCounter.ratial);
		}
		public override void getHit(){
			if (mother != null) {
				mother.touchLine ();
			}
		}
	}
	
    /// <summary>
    /// One cell of the broad-phase grid. judgeCollect keeps a barrier only if its centre is within
    /// 100 units of the cell centre on both axes, bounds included; StartFrom is the upper bound and
    /// EndAt the lower. Cells are 100 apart, so a pin or hole can land in up to three cells per
    /// axis.
    /// </summary>
    public class Fields{
		long centerX = 0;
		long centerY = 0;
		long collectXStartFrom = 0;
		long collectXEndAt = 0;
		long collectYStartFrom = 0;
		long collectYEndAt = 0;
		public List<PhysicsObject> barriers = new List<PhysicsObject>();
		public Fields(long x, long y){
			centerX = (long)(x * PhysicsCounter.ratial);
			centerY = (long)(y * PhysicsCounter.ratial);
			collectXStartFrom =  centerX + (long)(100 * PhysicsCounter.ratial);
			collectXEndAt = centerX - (long)(100 * PhysicsCounter.ratial);
			collectYStartFrom = centerY + (long)(100 * PhysicsCounter.ratial);
			collectYEndAt = centerY - (long)(100 * PhysicsCounter.ratial);
		}
		public void forceAddBarrier(PhysicsObject forced){
			barriers.Add (forced);
		}
		public void judgeCollect(PhysicsObject barrier){
			if (barrier.x > collectXStartFrom) {
				return;
			}
			if (barrier.x < collectXEndAt) {
				return;
			}
			if (barrier.y > collectYStartFrom) {
				return;
			}
			if (barrier.y < collectYEndAt) {
				return;
			}
			barriers.Add (barrier);
		}
	}
}
