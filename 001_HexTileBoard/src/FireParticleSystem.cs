using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace HexTileBoard
{
    /// <summary>
    /// Custom particle system for creating a flame effect.
    /// </summary>
    class FireParticleSystem : ParticleSystem
    {
        public FireParticleSystem(Game game, ContentManager content)
            : base(game, content)
        { }

        /// <summary>
        /// Set up the constants that will give this particle system its
        /// fiery look and feel.
        /// </summary>
        protected override void InitializeSettings(ParticleSettings settings)
        {
            // Loaded by the base particle system through the content manager.
            settings.TextureName = "fire";

            // The upper limit on particles alive at the same time for this system.
            settings.MaxParticles = 2400;

            settings.Duration = TimeSpan.FromSeconds(2);

            // Each particle's lifetime varies randomly around the two-second Duration by this
            // amount.
            settings.DurationRandomness = 1;

            settings.MinHorizontalVelocity = 0;
            settings.MaxHorizontalVelocity = 15;

            // Vertical speeds can start downward; the upward gravity then turns them so the flames
            // rise.
            settings.MinVerticalVelocity = -10;
            settings.MaxVerticalVelocity = 10;

            // Set gravity upside down, so the flames will 'fall' upward.
            settings.Gravity = new Vector3(0, 15, 0);

            // Low alpha keeps each particle faint, so the glow builds up where many overlap under
            // additive blending.
            settings.MinColor = new Color(255, 255, 255, 10);
            settings.MaxColor = new Color(255, 255, 255, 40);

            settings.MinStartSize = 5;
            settings.MaxStartSize = 10;

            // End sizes exceed start sizes, so the flames widen as they rise.
            settings.MinEndSize = 10;
            settings.MaxEndSize = 40;

            // Use a additive blend mode.
            settings.BlendState = BlendState.Additive;
        }
    }
}
