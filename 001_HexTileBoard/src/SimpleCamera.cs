using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace HexTileBoard
{
    /// <summary>
    /// Eases its position and target toward the desired values each Update. Create must run before
    /// Update, because Update writes into the frustum that Create builds.
    /// </summary>
    public class SimpleCamera
    {
        public enum ViewportLocation { BottomHalf, BottomLeft, BottomRight, FullScreen, TopHalf, TopLeft, TopRight };
        private const float fieldOfView = MathHelper.PiOver4;
        private float aspectRatio;

        private const float nearPlaneDistance = 1.0f;
        /// <summary>
        /// The far plane is 720 units until a height change during easing rebuilds the projection.
        /// </summary>
        private const float farPlaneDistance = 100.0f * 7.2f;

        // For lerping.
        private const float ClampValue = 0.025f;
        /// <summary>
        /// This is the floor for the lerp fraction, so a 0 ms frame still moves the camera.
        /// </summary>
        private const float MinLerpValue = 0.002f;

        // Zoom values.
        private const float zoomMin = 150.0f;
        private const float zoomMax = 800.0f;

        // Matrices.
        private Matrix projectionMatrix;
        private Matrix viewMatrix;

        // For accessing aspect ratio.
        private Vector2 screenSize;

        // The view frustum.
        private BoundingFrustum viewFrustum;

        // The viewport.
        private Viewport customViewport;

        // Because the v after lerp is always modd by something, but I want it to be Desired if v1 is close enough to v2, this allows this.
        private Vector3 VectorAfterLerp;

        // For lerping.
        private float lerpValue;

        // For lerping.
        private float x, y, z;

        // Position and target of camera.
        public Vector3 CameraDirection;
        public Vector3 CameraPosition;
        public Vector3 DesiredPosition;
        public Vector3 CameraTarget;
        public Vector3 DesiredTarget;

        // Properties.

        // Projection matrix property.
        public Matrix ProjectionMatrix 
        { 
            get { return projectionMatrix; } 
        }

        // View matrix property.
        public Matrix ViewMatrix 
        { 
            get { return viewMatrix; } 
        }

        // For setting and getting screen dimensions for aspect ratio.
        public Vector2 ScreenSize
        {
            get { return screenSize; }
            set
            {
                screenSize = value;
                // Y must be non-zero, or the aspect ratio becomes infinite or NaN.
                aspectRatio = screenSize.X / screenSize.Y;
            }
        }

        // The view frustum.
        public BoundingFrustum ViewFrustum
        {
            get { return viewFrustum; }
        }

        // For setting and getting custom viewport.
        public Viewport CustomViewport
        {
            get { return customViewport; }
        }

        // For getting maximum zoom amount.
        public float ZoomMax
        {
            get { return zoomMax; }
        }

        // For determining whether or not the camera is currently moving.
        public bool IsMoving
        {
            // Exact comparison; easing only settles because Update snaps each axis once it is
            // within ClampValue.
            get { return CameraPosition != DesiredPosition || CameraTarget != DesiredTarget; }
        }

        // Initialize.
        public SimpleCamera()
        {
        }
      
        // Create the camera.
        public void Create(Vector3 p_cameraPosition, Vector3 p_cameraTarget, Viewport p_viewport, ViewportLocation viewportLocation)
        {
            // Set the camera position and target.
            this.CameraPosition = p_cameraPosition;
            this.CameraTarget = p_cameraTarget;

            // Also set the desired position and target.
            this.DesiredPosition = p_cameraPosition;
            this.DesiredTarget = p_cameraTarget;

            // The camera dirtection is simply a normalized vector from the camera position to the target.
            this.CameraDirection = Vector3.Normalize(this.CameraTarget - this.CameraPosition);

            switch (viewportLocation)
            {
                case ViewportLocation.BottomHalf:
                    this.customViewport = p_viewport;
                    this.customViewport.Height /= 2;
                    // The lower half starts at the halved height. For a 1280x720 input: Height
                    // 360, Y 360, aspect 1280/360 ≈ 3.56.
                    this.customViewport.Y = this.customViewport.Height;
                    this.ScreenSize = new Vector2(customViewport.Width, customViewport.Height);
                    // Every split layout uses half the full-screen field of view; only FullScreen
                    // keeps PiOver4.
                    this.projectionMatrix = Matrix.CreatePerspectiveFieldOfView(fieldOfView / 2, aspectRatio, nearPlaneDistance, farPlaneDistance);
                    break;
                case ViewportLocation.BottomLeft:
                    this.customViewport = p_viewport;
                    this.customViewport.Height /= 2;
                    this.customViewport.Y = this.customViewport.Height;
                    this.customViewport.Width /= 2;
                    this.customViewport.X = 0;
                    this.ScreenSize = new Vector2(customViewport.Width, customViewport.Height);
                    this.projectionMatrix = Matrix.CreatePerspectiveFieldOfView(fieldOfView / 2, aspectRatio, nearPlaneDistance, farPlaneDistance);
                    break;
                case ViewportLocation.BottomRight:
                    this.customViewport = p_viewport;
                    this.customViewport.Height /= 2;
                    this.customViewport.Y = this.customViewport.Height;
                    this.customViewport.Width /= 2;
                    // The right quarter starts at the halved width. For a width of 1280: Width
                    // 640, X 640.
                    this.customViewport.X = this.customViewport.Width;
                    this.ScreenSize = new Vector2(customViewport.Width, customViewport.Height);
                    this.projectionMatrix = Matrix.CreatePerspectiveFieldOfView(fieldOfView / 2, aspectRatio, nearPlaneDistance, farPlaneDistance);
                    break;
                case ViewportLocation.FullScreen:
                    this.customViewport = p_viewport;
                    this.ScreenSize = new Vector2(customViewport.Width, customViewport.Height);
                    this.projectionMatrix = Matrix.CreatePerspectiveFieldOfView(fieldOfView, aspectRatio, nearPlaneDistance, farPlaneDistance);
                    break;
                case ViewportLocation.TopHalf:
                    this.customViewport = p_viewport;
                    this.customViewport.Height /= 2;
                    this.ScreenSize = new Vector2(customViewport.Width, customViewport.Height);
                    this.projectionMatrix = Matrix.CreatePerspectiveFieldOfView(fieldOfView / 2, aspectRatio, nearPlaneDistance, farPlaneDistance);
                    break;
                case ViewportLocation.TopLeft:
                    this.customViewport = p_viewport;
                    this.customViewport.Height /= 2;
                    this.customViewport.Width /= 2;
                    this.customViewport.X = 0;
                    this.ScreenSize = new Vector2(customViewport.Width, customViewport.Height);
                    this.projectionMatrix = Matrix.CreatePerspectiveFieldOfView(fieldOfView / 2, aspectRatio, nearPlaneDistance, farPlaneDistance);
                    break;
                case ViewportLocation.TopRight:
                    this.customViewport = p_viewport;
                    this.customViewport.Height /= 2;
                    this.customViewport.Width /= 2;
                    this.customViewport.X = this.customViewport.Width;
                    this.ScreenSize = new Vector2(customViewport.Width, customViewport.Height);
                    this.projectionMatrix = Matrix.CreatePerspectiveFieldOfView(fieldOfView / 2, aspectRatio, nearPlaneDistance, farPlaneDistance);
                    break;
            }

            // Set the view matrix.
            this.viewMatrix = Matrix.CreateLookAt(CameraPosition, CameraTarget, Vector3.Up);
            this.viewFrustum = new BoundingFrustum(viewMatrix * projectionMatrix);
        }

        // For resetting the camera back to its original position.
        public void Reset(Vector3 p_cameraPosition, Vector3 p_cameraTarget)
        {
            // Current and desired values are set together, so the camera snaps with no easing. The
            // direction and matrices stay stale until the next Update.
            this.CameraPosition = this.DesiredPosition = p_cameraPosition;
            this.CameraTarget = this.DesiredTarget = p_cameraTarget;
        }

        // For rotating the camera.
        public void RotateAroundLookatY(float RotateAmount)
        {
            Matrix rotate = Matrix.CreateRotationY(RotateAmount);

            // Move into target-relative space, rotate about world Y, then move back, so the orbit
            // circles the target at a fixed distance.
            CameraPosition -= this.CameraTarget;
            CameraPosition = Vector3.Transform(CameraPosition, rotate);
            CameraPosition += this.CameraTarget;
            // The rotation is applied instantly, and any pending zoom ease is discarded.
            this.DesiredPosition = CameraPosition;

            CameraDirection = Vector3.Normalize(CameraTarget - CameraPosition);
        }

        // For pushing outwards and pulling inwards the camera along the Camera Direction.
        public void Zoom(float zoomAmount)
        {
            // Because zooming changes the camera position, the camera direction has to be updated.
            CameraDirection = Vector3.Normalize(CameraTarget - CameraPosition);

            // Check the desired position's Y value, because this should not be near SimpleCamera.zoomMax or zoomMin.
            // Check it against the desired because we are trying to go that way.
            if (DesiredPosition.Y + CameraDirection.Y * zoomAmount > zoomMin && DesiredPosition.Y + CameraDirection.Y * zoomAmount < zoomMax)
            {
                // A step is either taken whole or rejected, never clamped. The resulting height
                // must lie strictly between 150 and 800. Example: Y 160, direction Y -0.7, amount
                // 20 gives 146, so the step is rejected.
                DesiredPosition += (CameraDirection * zoomAmount);
            }
        }

        // For translating the camera across the board.
        public void Translate(Vector3 TranslateAmount)
        {
            // The current and desired targets must both stay inside the board sphere, or nothing
            // moves.
            if (BoardVariables.boundingSphere.Contains(CameraTarget + TranslateAmount) == ContainmentType.Contains &&
                BoardVariables.boundingSphere.Contains(DesiredTarget + TranslateAmount) == ContainmentType.Contains)
            {
                // One offset goes to all four vectors, so the viewing angle and any ease in
                // progress are kept.
                CameraPosition += TranslateAmount;
                DesiredPosition += TranslateAmount;
                CameraTarget += TranslateAmount;
                DesiredTarget += TranslateAmount;
            }
        }

        // For updating the camera.
        public void Update(GameTime gameTime)
        {
            // If the camera is currently moving, then lerp.
            if (IsMoving)
            {
                // Amound to lerp by.
                lerpValue = gameTime.ElapsedGameTime.Milliseconds /400.0f;

                // Do the lerping for the camera position.
                Vector3.Lerp(ref CameraPosition, ref DesiredPosition, Math.Max(lerpValue, MinLerpValue), out VectorAfterLerp);

                // The clamping for the position.
                x = Math.Abs(VectorAfterLerp.X - DesiredPosition.X);
                y = Math.Abs(VectorAfterLerp.Y - DesiredPosition.Y);
                z = Math.Abs(VectorAfterLerp.Z - DesiredPosition.Z);
                // Each axis snaps separately once it is within 0.025, which lets IsMoving become
                // false.
                if (x < ClampValue)
                {
                    CameraPosition.X = DesiredPosition.X;
                }
                else
                {
                    CameraPosition.X = VectorAfterLerp.X;
                }
                if (y < ClampValue)
                {
                    CameraPosition.Y = DesiredPosition.Y;
                }
                else
                {
                    CameraPosition.Y = VectorAfterLerp.Y;
                }
                if (z < ClampValue)
                {
                    CameraPosition.Z = DesiredPosition.Z;
                }
                else
                {
                    CameraPosition.Z = VectorAfterLerp.Z;
                }

                // I can't figure out a way to do this with the CameraTarget, so I'll have to do it with the position.
                if (CameraPosition.Y != DesiredPosition.Y)
                {
                    // While height is still changing, the far plane tracks height plus
                    // cameraFarAdjustment, and the field of view stays the one Create chose (read
                    // back from the projection's Y scale). The check comes after the snap, so the
                    // frame that lands on the desired height keeps the previous projection.
                    this.projectionMatrix = Matrix.CreatePerspectiveFieldOfView(2 * (float)Math.Atan(1 / this.projectionMatrix.M22), aspectRatio, nearPlaneDistance, CameraPosition.Y + BoardVariables.cameraFarAdjustment);
                }

                // Do the lerping for the camera target.
                Vector3.Lerp(ref CameraTarget, ref DesiredTarget, Math.Max(lerpValue, MinLerpValue), out VectorAfterLerp);

                // The clamping for the target.
                x = Math.Abs(VectorAfterLerp.X - DesiredTarget.X);
                y = Math.Abs(VectorAfterLerp.Y - DesiredTarget.Y);
                z = Math.Abs(VectorAfterLerp.Z - DesiredTarget.Z);
                if (x < ClampValue)
                {
                    CameraTarget.X = DesiredTarget.X;
                }
                else
                {
                    CameraTarget.X = VectorAfterLerp.X;
                }
                if (y < ClampValue)
                {
                    CameraTarget.Y = DesiredTarget.Y;
                }
                else
                {
                    CameraTarget.Y = VectorAfterLerp.Y;
                }
                if (z < ClampValue)
                {
                    CameraTarget.Z = DesiredTarget.Z;
                }
                else
                {
                    CameraTarget.Z = VectorAfterLerp.Z;
                }
            }
            
            // Since the camera position may have changed, the view matrix must also have changed.
            this.viewMatrix = Matrix.CreateLookAt(CameraPosition, CameraTarget, Vector3.Up);
            // This updates the frustum from Create in place, rather than allocating one each
            // frame.
            this.ViewFrustum.Matrix = viewMatrix * projectionMatrix;
        }
    }
}
