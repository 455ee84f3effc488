/*
 * Tests how the particle systems move, age and draw. Each system is built, initialised and given
 * particles at the origin with zero velocity, then stepped in fixed updates of one sixtieth of a
 * second. Every assertion reads the public particles list or the settings directly. Because the
 * particles start still, any Position, Velocity or Size change comes from each system's own
 * settings.
 */
using System;
using System.Linq;
using HexTileBoard;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Tests
{
    public class ParticleSystemTests : GameTest
    {
        public ParticleSystemTests(GameFixture fixture) : base(fixture) { }

        /// <summary>
        /// Zero total time and an elapsed time of one sixtieth of a second, so every update in
        /// these tests moves time forward by this one step.
        /// </summary>
        private static readonly GameTime Step = new GameTime(default, TimeSpan.FromSeconds(1 / 60.0));

        private T Emit<T>(Func<T> create, int count) where T : ParticleSystem
        {
            T system = create();
            system.Initialize();
            for (int i = 0; i < count; i++)
                system.AddParticle(Vector3.Zero, Vector3.Zero);
            return system;
        }

        private static void Age(ParticleSystem system, double seconds)
        {
            // The loop runs while i is below seconds times 60: 0.9 seconds gives 54 steps, 1 gives
            // 60 and 2.05 gives 123.
            for (int i = 0; i < seconds * 60; i++)
                system.Update(Step);
        }

        [Fact]
        public void FireRisesWidensAndGlowsAdditively()
        {
            Run(() =>
            {
                FireParticleSystem fire = Emit(() => new FireParticleSystem(Game, Game.Content), 200);
                float startSize = fire.particles.Average(particle => particle.Size);
                Age(fire, 0.9);
                // After 54 steps the average height is above 3, so the fire has risen from the
                // origin.
                Assert.True(fire.particles.Average(particle => particle.Position.Y) > 3);
                Assert.True(fire.particles.Average(particle => particle.Size) > startSize);
                Assert.Same(BlendState.Additive, fire.settings.BlendState);

                // The camera sits 80 units back at height 10 and looks at the column above the
                // origin, so the fire is centred on the pixel checked below.
                fire.SetCamera(Matrix.CreateLookAt(new Vector3(0, 10, 80), new Vector3(0, 10, 0), Vector3.Up),
                    Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, 16 / 9f, 1, 500));
                Game.GraphicsDevice.Clear(Color.Black);
                // The fire is drawn over black, so any other colour at the centre pixel shows the
                // particles were rendered.
                fire.Draw(Step);
                Assert.NotEqual(Color.Black, Pixel(640, 360));
            });
        }

        [Fact]
        public void CannonDebrisStartsUpwardAndSpreadsWiderThanTheTrailWhosePuffsDriftBothWaysAndSwell()
        {
            Run(() =>
            {
                CannonParticleSystem cannon = Emit(() => new CannonParticleSystem(Game, Game.Content), 500);
                ProjectileTrailParticleSystem trail = Emit(() => new ProjectileTrailParticleSystem(Game, Game.Content), 500);
                // Right after emission, with no update yet, every cannon particle moves upward
                // while the trail has particles moving both up and down.
                Assert.All(cannon.particles, particle => Assert.True(particle.Velocity.Y > 0));
                Assert.Contains(trail.particles, particle => particle.Velocity.Y > 0);
                Assert.Contains(trail.particles, particle => particle.Velocity.Y < 0);

                // Spread is the largest horizontal speed, the length of a particle's X and Z
                // velocity.
                Func<ParticleSystem, float> spread = system => system.particles.Max(particle => new Vector2(particle.Velocity.X, particle.Velocity.Z).Length());
                Assert.True(spread(cannon) > 2 * spread(trail));

                float startSize = trail.particles.Average(particle => particle.Size);
                Age(trail, 1);
                Assert.True(trail.particles.Average(particle => particle.Size) > startSize);
            });
        }

        [Fact]
        public void ParticlesAreGoneAfterTheirLifetimeAndNoMoreThanMaxParticlesLive()
        {
            Run(() =>
            {
                // 1500 particles are asked for but only 1000 are kept.
                CannonParticleSystem cannon = Emit(() => new CannonParticleSystem(Game, Game.Content), 1500);
                Assert.Equal(1000, cannon.particles.Count);

                // Some particles are still alive after 60 steps and none after 183 steps in all,
                // so their lifetime is more than one second and no more than 3.05 seconds.
                Age(cannon, 1);
                Assert.NotEmpty(cannon.particles);
                Age(cannon, 2.05);
                Assert.Empty(cannon.particles);
            });
        }
    }
}
