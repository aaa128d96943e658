/*
 * Base camera that adds a look-at target and perspective settings to the shared Object position
 * and turns them into view and projection matrices. Constructing a subclass registers that
 * instance for GetObject. The camera is then placed with MovePosition, MoveTarget or the Rotate
 * methods, and SetUp rebuilds both matrices from the current values. The Rotate methods orbit the
 * position around the target, while the Move methods place a point on a sphere around the current
 * position.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ninja360 {
    class Camera : Object {
        private Matrix view, Proj;
        private Vector3 up;
        private Vector3 target;
        private float aspect, fov, nearClip, farClip;

        private static Camera camera;
        //シングルトンのためコンストラクタを直接呼び出しを殺す
        protected Camera() {
            this.ViewMartix = Matrix.Identity;
            this.ProjectionMatrix = Matrix.Identity;

            this.Up = Vector3.Up;
            this.Target = Vector3.Zero;
            this.Aspect = 4.0f / 3.0f;
            this.Fov = MathHelper.ToRadians(45);
            this.NearClip = 1.0f;
            this.FarClip = 10000.0f;

            // The most recently constructed camera becomes the shared one; GetObject returns null
            // until some subclass has been built.
            camera = this;
        }
        public static Camera GetObject() {
            return camera;
        }
        protected void SetUp() {
            // The matrices are rebuilt only here, so a change to position, target, Fov or the clip
            // values has no effect on rendering until SetUp runs again.
            ViewMartix = Matrix.CreateLookAt(Position, Target, Up);
            ProjectionMatrix = Matrix.CreatePerspectiveFieldOfView(Fov, Aspect, NearClip, FarClip);
        }
        public void MoveTarget(float _x, float _y, float _r) {
            // Places the target on a sphere of radius _r around the camera. _x is the angle in the
            // XZ plane measured from +X and _y is the elevation, both in degrees. For example,
            // _x=0, _y=0, _r=10 puts the target 10 units along +X, and _x=90 puts it along +Z.
            Target = new Vector3((float)(_r * Math.Cos(MathHelper.ToRadians(_x)) * Math.Cos(MathHelper.ToRadians(_y)) + PosX),
                                 (float)(_r * Math.Sin(MathHelper.ToRadians(_y)) + PosY),
                                 (float)(_r * Math.Sin(MathHelper.ToRadians(_x)) * Math.Cos(MathHelper.ToRadians(_y)) + PosZ));

        }
        public void MovePosition(float _x, float _y, float _r) {
            // Uses the same sphere formula as MoveTarget but offsets the position from itself, so
            // each call moves the camera by that vector.
            Position = new Vector3((float)(_r * Math.Cos(MathHelper.ToRadians(_x)) * Math.Cos(MathHelper.ToRadians(_y)) + PosX),
                                 (float)(_r * Math.Sin(MathHelper.ToRadians(_y)) + PosY),
                                 (float)(_r * Math.Sin(MathHelper.ToRadians(_x)) * Math.Cos(MathHelper.ToRadians(_y)) + PosZ));
        }

        public void RotateX(float _angle) {
            // Rotates the offset from target to position and adds the target back, so the camera
            // orbits the target at a fixed distance.
            Position = Vector3.Transform(Position - Target, Matrix.CreateRotationX(MathHelper.ToRadians(_angle))) + Target;
        }
        public void RotateY(float _angle) {
            Position = Vector3.Transform(Position - Target, Matrix.CreateRotationY(MathHelper.ToRadians(_angle))) + Target;
        }
        public void RotateZ(float _angle) {
            Position = Vector3.Transform(Position - Target, Matrix.CreateRotationZ(MathHelper.ToRadians(_angle))) + Target;
        }
        public override void Rotate(float _x, float _y, float _z) {
            // The argument order differs from CreateFromYawPitchRoll: _y is the yaw, _x the pitch
            // and _z the roll, all in degrees.
            Position = Vector3.Transform(Position - Target, Matrix.CreateFromYawPitchRoll(MathHelper.ToRadians(_y), MathHelper.ToRadians(_x), MathHelper.ToRadians(_z))) + Target; ;
        }

        public Matrix ViewMartix {
            get { return this.view; }
            protected set { this.view = value; }
        }
        public Matrix ProjectionMatrix {
            get { return this.Proj; }
            protected set { this.Proj = value; }
        }
        public Vector3 Up {
            get { return this.up; }
            protected set { this.up = value; }
        }
        public Vector3 Target {
            get { return this.target; }
            protected set { this.target = value; }
        }
        public float TagX {
            get { return target.X; }
            // Writes the target field directly, because Vector3 is a struct and a single component
            // cannot be set through the Target property.
            protected set { this.target.X = value; }
        }
        public float TagY {
            get { return target.Y; }
            protected set { this.target.Y = value; }
        }
        public float TagZ {
            get { return target.Z; }
            protected set { this.target.Z = value; }
        }
        public float Aspect {
            get { return this.aspect; }
            set { this.aspect = value; }
        }
        public float NearClip {
            get { return this.nearClip; }
            protected set { this.nearClip = value; }
        }
        public float FarClip {
            get { return this.farClip; }
            protected set { this.farClip = value; }
        }
        public float Fov {
            get { return this.fov; }
            protected set { this.fov = value; }
        }
    }
}
