/*
 * Holds the vector type used by the physics code and a line-shaped collider. DirectionVector keeps
 * an integer degree and quantity and leaves computing dx, dy and vector sums to PhysicsCounter.
 * Line scales its size and position by PhysicsCounter.ratial into integer world units, stores the
 * segment's slope and intercept, and reports hits to OrthWorld.touchLine.
 */
using UnityEngine;

namespace Game15 {
    public class DirectionVector {
        public int dx;
        public int dy;
        public int degree;
        public int quantity;

        public void setup(int idegree, int iquantity) {
            // A negative quantity is ignored and the old values stay; degrees above d360 are
            // reduced modulo it and negative ones gain one d360.
            if (iquantity < 0)
                return;
            if (idegree > PhysicsCounter.d360)
                idegree %= PhysicsCounter.d360;
            else if (idegree < 0)
                idegree += PhysicsCounter.d360;

            //end if
            PhysicsCounter.setVector(this, idegree, iquantity);
        }

        public void add(DirectionVector outerVector) {
            PhysicsCounter.addVector(this, outerVector);
        }

        /// <summary>
        /// Both setters go through setup, so they get the same range handling.
        /// </summary>
        public void setQuantity(int newQuantity) {
            setup(degree, newQuantity);
        }

        public void setDirection(int newDirection) {
            setup(newDirection, quantity);
        }
    }

    internal sealed class Line : PhysicsObject {
        public OrthWorld mother;

        public Line(int width, int height, int ix, int iy, int normalDegree, bool left, OrthWorld imother) {
            mother = imother;

            // The normal is converted from degrees to radians, scaled by ratial and truncated;
            // e.g. 90 degrees gives π/2 × ratial.
            normal = (int)(normalDegree / 180.0f * System.Math.PI * PhysicsCounter.ratial); //塑造出線段的法線
            cliderType = 3;
            // 塑造出這個線段本身

            this.halfWidth = (int)(width * PhysicsCounter.ratial / 2f);
            this.halfHeight = (int)(height * PhysicsCounter.ratial / 2f);
            this.x = (int)(ix * PhysicsCounter.ratial);
            this.y = (int)(iy * PhysicsCounter.ratial);

            float x1;
            float y1;
            float x2;
            float y2;

            // left picks which diagonal of the box is the segment: true falls from left to right,
            // false rises.
            if (left == true) {//打在線的左方
                x1 = this.x - this.halfWidth;
                y1 = this.y + this.halfHeight;
                x2 = this.x + this.halfWidth;
                y2 = this.y - this.halfHeight;
            } else {
                x1 = this.x - this.halfWidth;
                y1 = this.y - this.halfHeight;
                x2 = this.x + this.halfWidth;
                y2 = this.y + this.halfHeight;
            }

            // Slope and intercept are found in unscaled units, with x and y divided back by
            // ratial, then stored scaled by ratial as integers.
            float lineA = (y2 - y1) / (x2 - x1);
            float lineB = y / PhysicsCounter.ratial - (lineA * (x / PhysicsCounter.ratial));
            linePA = (int)(lineA * PhysicsCounter.ratial);
            linePB = (int)(lineB * PhysicsCounter.ratial);
        }

        public override void getHit() {
            // A hit only notifies the world; the line itself does not change.
            mother.touchLine();
        }
    }
}
