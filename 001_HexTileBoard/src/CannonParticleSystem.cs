using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace HexTileBoard
{
    /// <summary>
    /// Custom particle system for creating the chunky stone debris
    /// that flies through the air when a cannonball hits a building.
    /// </summary>
    public class CannonParticleSystem : ParticleSystem
    {
        public CannonParticleSystem(Game game, ContentManager content)
            : base(game, content)
        { }


        /// <summary>
        /// Set the emitter to build a continuous stream of smoke and fire.
        /// </summary>
        protected override void InitializeSettings(ParticleSettings settings)
        {
            // Heavier burst than the projectile trail: faster, larger, always upward.
            settings.TextureName = "Textures/smoke";

            settings.MaxParticles = 1000;

            settings.Duration = TimeSpan.FromSeconds(3);

            settings.DurationRandomness = 1.5f;

            settings.EmitterVelocitySensitivity = 0.1f;

            settings.MinHorizontalVelocity = 0;
            // Horizontal speed reaches 4, against 1 for the trail, so the burst spreads wider.
            settings.MaxHorizontalVelocity = 4;

            // Both bounds are positive, so debris never starts moving downward.
            settings.MinVerticalVelocity = 2;
            settings.MaxVerticalVelocity = 8;

            settings.MinColor = new Color(64, 96, 128, 255);
            settings.MaxColor = new Color(255, 255, 255, 128);

            settings.MinRotateSpeed = -4;
            settings.MaxRotateSpeed = 4;

            settings.MinStartSize = 1;
            settings.MaxStartSize = 3;

            // End sizes of 8 to 30 give a much larger cloud than the trail's 4 to 11.
            settings.MinEndSize = 8;
            settings.MaxEndSize = 30;

            // Only this system sets EndVelocity.
            settings.EndVelocity = .2f;

        }
    }
}
