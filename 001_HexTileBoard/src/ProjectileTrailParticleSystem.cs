using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace HexTileBoard
{
    /// <summary>
    /// Custom particle system for creating the fire and smoke
    /// trail that clings to the sides of the flaming arrows.
    /// </summary>
    class ProjectileTrailParticleSystem : ParticleSystem
    {
        public ProjectileTrailParticleSystem(Game game, ContentManager content)
            : base(game, content)
        { }


        /// <summary>
        /// Set the emitter to build a continuous stream of smoke and fire.
        /// </summary>
        protected override void InitializeSettings(ParticleSettings settings)
        {
            // Thin rising and sinking smoke puffs for the trail behind flying projectiles.
            settings.TextureName = "smoke";

            settings.MaxParticles = 1000;

            settings.Duration = TimeSpan.FromSeconds(3);

            settings.DurationRandomness = 1.5f;

            settings.EmitterVelocitySensitivity = 0.1f;

            settings.MinHorizontalVelocity = 0;
            settings.MaxHorizontalVelocity = 1;

            // Vertical speed spans -1 to 1, so puffs drift both up and down around the path.
            settings.MinVerticalVelocity = -1;
            settings.MaxVerticalVelocity = 1;

            // Alpha falls from 255 at MinColor to 128 at MaxColor.
            settings.MinColor = new Color(64, 96, 128, 255);
            settings.MaxColor = new Color(255, 255, 255, 128);

            settings.MinRotateSpeed = -4;
            settings.MaxRotateSpeed = 4;

            settings.MinStartSize = 1;
            settings.MaxStartSize = 3;

            // End sizes of 4 to 11 against start sizes of 1 to 3 make each puff swell as it ages.
            settings.MinEndSize = 4;
            settings.MaxEndSize = 11;
        }
    }
}
