/*
 * Simulates a bounded pool of particles on the CPU and draws them as textured quads facing the
 * camera. A derived system fills the shared ParticleSettings in InitializeSettings, which must run
 * before LoadContent reads the texture name. Callers pass in the camera through SetCamera and
 * spawn particles with AddParticle. Each Update ages, moves and retires particles, and each Draw
 * builds one vertex array from the survivors.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace HexTileBoard
{
    /// <summary>
    /// Moves its particles on the CPU and draws each as a camera-facing textured quad. Derived
    /// systems give it its look through InitializeSettings.
    /// </summary>
    public abstract class ParticleSystem : DrawableGameComponent
    {
        /// <summary>
        /// Mutable state for one live particle: Position, Age and GravityVelocity change each
        /// Update, and the rest is fixed when the particle is added.
        /// </summary>
        internal class Particle
        {
            public Vector3 Position;
            public Vector3 Velocity;
            /// <summary>
            /// Gravity builds up apart from Velocity, so the EndVelocity slowdown in Update scales
            /// only the launch speed and never the fall.
            /// </summary>
            public Vector3 GravityVelocity;
            public float Age;
            public float Lifetime;
            public float StartSize;
            public float EndSize;
            public float RotateSpeed;
            public Color Color;

            /// <summary>
            /// 0 when added, 1 at the end of its life.
            /// </summary>
            public float NormalizedAge
            {
                get { return Age / Lifetime; }
            }

            /// <summary>
            /// Changes linearly from StartSize to EndSize over the lifetime; for example, 10 to 30
            /// gives 20 at half its life.
            /// </summary>
            public float Size
            {
                get { return MathHelper.Lerp(StartSize, EndSize, NormalizedAge); }
            }
        }

        private static Random random = new Random();

        /// <summary>
        /// Filled in place by InitializeSettings before LoadContent reads TextureName.
        /// </summary>
        internal ParticleSettings settings = new ParticleSettings();
        internal List<Particle> particles = new List<Particle>();

        private ContentManager content;
        private Texture2D texture;
        private BasicEffect effect;
        private Matrix view = Matrix.Identity;
        private Matrix projection = Matrix.Identity;

        protected ParticleSystem(Game game, ContentManager content)
            : base(game)
        {
            this.content = content;
        }

        protected abstract void InitializeSettings(ParticleSettings settings);

        public override void Initialize()
        {
            // Runs before base.Initialize, which loads the content, so the texture name is already
            // set when LoadContent needs it.
            InitializeSettings(settings);
            base.Initialize();
        }

        protected override void LoadContent()
        {
            texture = content.Load<Texture2D>(settings.TextureName);
            effect = new BasicEffect(GraphicsDevice);
            effect.TextureEnabled = true;
            effect.VertexColorEnabled = true;
        }

        /// <summary>
        /// Draw uses these matrices; until this is called, both stay Identity.
        /// </summary>
        public void SetCamera(Matrix view, Matrix projection)
        {
            this.view = view;
            this.projection = projection;
        }

        /// <summary>
        /// Adds one particle, unless MaxParticles are already alive.
        /// </summary>
        public void AddParticle(Vector3 position, Vector3 velocity)
        {
            if (particles.Count >= settings.MaxParticles)
                return;

            Particle particle = new Particle();
            particle.Position = position;
            particle.Velocity = velocity * settings.EmitterVelocitySensitivity;

            // A random speed between the two bounds, in a random direction of the XZ plane, so the
            // horizontal spread is even all around.
            float horizontalVelocity = MathHelper.Lerp(settings.MinHorizontalVelocity, settings.MaxHorizontalVelocity, (float)random.NextDouble());
            double horizontalAngle = random.NextDouble() * MathHelper.TwoPi;
            particle.Velocity.X += horizontalVelocity * (float)Math.Cos(horizontalAngle);
            particle.Velocity.Z += horizontalVelocity * (float)Math.Sin(horizontalAngle);
            particle.Velocity.Y += MathHelper.Lerp(settings.MinVerticalVelocity, settings.MaxVerticalVelocity, (float)random.NextDouble());

            // Duration 2 s, DurationRandomness 1 and a draw of 0.5 give 2 / 1.5 ≈ 1.33 s.
            particle.Lifetime = (float)settings.Duration.TotalSeconds / (1 + settings.DurationRandomness * (float)random.NextDouble());
            particle.StartSize = MathHelper.Lerp(settings.MinStartSize, settings.MaxStartSize, (float)random.NextDouble());
            particle.EndSize = MathHelper.Lerp(settings.MinEndSize, settings.MaxEndSize, (float)random.NextDouble());
            particle.RotateSpeed = MathHelper.Lerp(settings.MinRotateSpeed, settings.MaxRotateSpeed, (float)random.NextDouble());
            particle.Color = Color.Lerp(settings.MinColor, settings.MaxColor, (float)random.NextDouble());
            particles.Add(particle);
        }

        /// <summary>
        /// Ages and moves every particle, and retires those at the end of their lifetime.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            foreach (Particle particle in particles)
            {
                particle.Age += elapsed;
                particle.GravityVelocity += settings.Gravity * elapsed;
                // Clamped because a particle can pass its Lifetime within this frame before
                // RemoveAll drops it. With EndVelocity 0, a particle halfway through its life
                // moves at half its launch speed.
                float speed = MathHelper.Lerp(1, settings.EndVelocity, Math.Min(particle.NormalizedAge, 1));
                particle.Position += (particle.Velocity * speed + particle.GravityVelocity) * elapsed;
            }
            // Removal waits until after the loop, because changing the list inside foreach would
            // throw.
            particles.RemoveAll(particle => particle.Age >= particle.Lifetime);
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            // With nothing alive, this also avoids a draw call with zero primitives.
            if (particles.Count == 0)
                return;

            // The inverse view is the camera's world matrix. Its Right and Up are the screen axes
            // in world space, so quads built from them face the camera.
            Matrix cameraWorld = Matrix.Invert(view);
            VertexPositionColorTexture[] vertices = new VertexPositionColorTexture[particles.Count * 6];
            int vertexCount = 0;
            foreach (Particle particle in particles)
            {
                // Spins the quad in the screen plane by the angle reached so far; for example,
                // RotateSpeed 2 at Age 0.5 gives 1 radian.
                float rotation = particle.RotateSpeed * particle.Age;
                float halfSize = particle.Size / 2;
                Vector3 right = (cameraWorld.Right * (float)Math.Cos(rotation) + cameraWorld.Up * (float)Math.Sin(rotation)) * halfSize;
                Vector3 up = (cameraWorld.Up * (float)Math.Cos(rotation) - cameraWorld.Right * (float)Math.Sin(rotation)) * halfSize;
                // Fades out as it ages.
                Color color = particle.Color * (1 - particle.NormalizedAge);

                VertexPositionColorTexture topLeft = new VertexPositionColorTexture(particle.Position - right + up, color, new Vector2(0, 0));
                VertexPositionColorTexture topRight = new VertexPositionColorTexture(particle.Position + right + up, color, new Vector2(1, 0));
                VertexPositionColorTexture bottomRight = new VertexPositionColorTexture(particle.Position + right - up, color, new Vector2(1, 1));
                VertexPositionColorTexture bottomLeft = new VertexPositionColorTexture(particle.Position - right - up, color, new Vector2(0, 1));
                // Two triangles per particle share the topLeft–bottomRight diagonal, hence six
                // vertices each and particles.Count * 2 primitives below.
                vertices[vertexCount++] = topLeft;
                vertices[vertexCount++] = topRight;
                vertices[vertexCount++] = bottomRight;
                vertices[vertexCount++] = topLeft;
                vertices[vertexCount++] = bottomRight;
                vertices[vertexCount++] = bottomLeft;
            }

            effect.View = view;
            effect.Projection = projection;
            effect.Texture = texture;
            GraphicsDevice.BlendState = settings.BlendState;
            // Particles are hidden behind solid things but never hide each other.
            GraphicsDevice.DepthStencilState = DepthStencilState.DepthRead;
            // With CullNone, a quad is drawn whatever its winding after rotation.
            GraphicsDevice.RasterizerState = RasterizerState.CullNone;
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                GraphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleList, vertices, 0, particles.Count * 2);
            }
        }
    }
}
