/*
 * Holds one piece of on-screen text with a position, font, colour and an anchor point, and
 * animates it over time. Each constructor fills the same state, differing only in which scroll and
 * fade settings it takes. Update advances an elapsed-millisecond counter, moves the text along a
 * normalized direction inside its scroll window, and steps the alpha toward its target once the
 * fade start time is passed. The anchor is measured from the text once, at construction, so Text
 * and Font must be set before GetOrigin runs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace HexTileBoard
{
	public class DynamicTextLine
	{
		/// <summary>
		/// Bot, Mid and Top pick the vertical anchor and Left, Mid and Right the horizontal one,
		/// within the measured text box.
		/// </summary>
		public enum OriginType
		{
			BotLeft,
			BotMid,
			BotRight,
			MidLeft,
			Mid,
			MidRight,
			TopLeft,
			TopMid,
			TopRight
		}

		public string Text;
		public Vector2 OriginalPosition, Position;
		public SpriteFont Font;
		public Color Color, ShadowColor;
		public float Scale = 1;

		/// <summary>
		/// Times are compared against LifeExpired, in milliseconds since creation. With both left
		/// at 0, the window 0 &lt; t &lt; 0 is empty, so the text never moves.
		/// </summary>
		int ScrollStartTime, ScrollEndTime;
		Vector2 ScrollDirection; // Normalize xy value beforehand
		float ScrollSpeed; // Per milisecond

		/// <summary>
		/// AlphaFadeRate may be negative to fade out. When AlphaValue already equals
		/// AlphaFadeEndValue, as the defaults 1 and 1 give, no fade step runs.
		/// </summary>
		public float AlphaValue;
		float AlphaFadeRate; // Per milisecond
		int AlphaFadeStartTime;
		float AlphaFadeEndValue;

		public Vector2 Origin;

		/// <summary>
		/// Stored for callers. Update neither reads it nor acts on it.
		/// </summary>
		public int LifeLength;
		public int LifeExpired; // In milisecs

		public DynamicTextLine(string p_Text, Vector2 p_Position, SpriteFont p_Font, Color p_Color, int p_LifeLength, OriginType p_OriginType)
		{
			this.Text = p_Text;
			this.OriginalPosition = p_Position;
			this.Position = p_Position;
			this.Font = p_Font;
			this.Color = p_Color;

			this.ScrollStartTime = 0;
			this.ScrollEndTime = 0;
			this.ScrollDirection = Vector2.Zero;
			this.ScrollSpeed = 0f;

			this.AlphaValue = 1f;
			this.AlphaFadeRate = 0f;
			this.AlphaFadeStartTime = 0;
			this.AlphaFadeEndValue = 1f;

			// Must follow the Text and Font assignments, because GetOrigin measures Text with
			// Font.
			this.Origin = this.GetOrigin(p_OriginType);
			this.Scale = 1;

			this.LifeLength = p_LifeLength;
			this.LifeExpired = 0;
		}

		public DynamicTextLine(string p_Text, Vector2 p_Position, SpriteFont p_Font, Color p_Color, float p_AlphaValue, float p_AlphaFadeRate, int p_AlphaFadeStartTime, float p_AlphaFadeEndValue, int p_LifeLength, OriginType p_OriginType)
		{
			this.Text = p_Text;
			this.OriginalPosition = p_Position;
			this.Position = p_Position;
			this.Font = p_Font;
			// Building from R, G and B alone gives an opaque alpha of 255. Update replaces A once
			// the fade runs.
			this.Color = new Color(p_Color.R, p_Color.G, p_Color.B);

			this.ScrollStartTime = 0;
			this.ScrollEndTime = 0;
			this.ScrollDirection = Vector2.Zero;
			this.ScrollSpeed = 0f;

			this.AlphaValue = MathHelper.Clamp(p_AlphaValue, 0f, 1f);
			this.AlphaFadeRate = p_AlphaFadeRate;
			this.AlphaFadeStartTime = p_AlphaFadeStartTime;
			this.AlphaFadeEndValue = MathHelper.Clamp(p_AlphaFadeEndValue, 0f, 1f);

			this.LifeLength = p_LifeLength;

			this.Origin = this.GetOrigin(p_OriginType);
			this.LifeExpired = 0;
		}

		public DynamicTextLine(string p_Text, Vector2 p_Position, SpriteFont p_Font, Color p_Color,
								int p_StartTimeForScroll, int p_EndTimeForScroll, Vector2 p_ScrollDirection, float p_ScrollSpeed,
								int p_LifeLength, OriginType p_OriginType)
		{
			// Scaling the direction to unit length means ScrollSpeed alone sets the distance per
			// millisecond.
			p_ScrollDirection.Normalize();

			this.Text = p_Text;
			this.OriginalPosition = p_Position;
			this.Position = p_Position;
			this.Font = p_Font;
			this.Color = p_Color;

			this.ScrollStartTime = p_StartTimeForScroll;
			this.ScrollEndTime = p_EndTimeForScroll;
			this.ScrollDirection = p_ScrollDirection;
			this.ScrollSpeed = p_ScrollSpeed;

			this.AlphaValue = 1f;
			this.AlphaFadeRate = 0f;
			this.AlphaFadeStartTime = 0;
			this.AlphaFadeEndValue = 1f;

			this.LifeLength = p_LifeLength;
			this.Origin = this.GetOrigin(p_OriginType);
			this.LifeExpired = 0;
		}

		public DynamicTextLine(string p_Text, Vector2 p_Position, SpriteFont p_Font, Color p_Color,
								int p_StartTimeForScroll, int p_EndTimeForScroll, Vector2 p_ScrollDirection, float p_ScrollSpeed,
								float p_AlphaValue, float p_AlphaFadeRate, int p_AlphaFadeStartTime, float p_AlphaFadeEndValue,
								int p_LifeLength, OriginType p_OriginType, Color _shadowColor)
		{
			p_ScrollDirection.Normalize();

			this.Text = p_Text;
			this.OriginalPosition = p_Position;
			this.Position = p_Position;
			this.Font = p_Font;
			this.Color = new Color(p_Color.R, p_Color.G, p_Color.B);
			this.ShadowColor = _shadowColor;

			this.ScrollStartTime = p_StartTimeForScroll;
			this.ScrollEndTime = p_EndTimeForScroll;
			this.ScrollDirection = p_ScrollDirection;
			this.ScrollSpeed = p_ScrollSpeed;

			this.AlphaValue = MathHelper.Clamp(p_AlphaValue, 0f, 1f);
			this.AlphaFadeRate = p_AlphaFadeRate;
			this.AlphaFadeStartTime = p_AlphaFadeStartTime;
			this.AlphaFadeEndValue = MathHelper.Clamp(p_AlphaFadeEndValue, 0f, 1f);

			this.LifeLength = p_LifeLength;

			this.Origin = this.GetOrigin(p_OriginType);
			this.LifeExpired = 0;
		}

		public void Update(GameTime gameTime)
		{
			this.LifeExpired += gameTime.ElapsedGameTime.Milliseconds;

			// Both bounds are strict. With start 0, end 1000 and speed 0.1, a 16 ms frame moves
			// the text 1.6 units.
			if (this.LifeExpired > ScrollStartTime && this.LifeExpired < ScrollEndTime)
				this.Position += this.ScrollDirection * (ScrollSpeed * gameTime.ElapsedGameTime.Milliseconds);

			// The fade runs from its start time until the alpha lands exactly on the end value:
			// a step that reaches or passes the end value stops on it.
			if (this.AlphaValue != this.AlphaFadeEndValue &&
				this.LifeExpired >= this.AlphaFadeStartTime)
			{
				float alphaBefore = this.AlphaValue;
				this.AlphaValue += this.AlphaFadeRate * gameTime.ElapsedGameTime.Milliseconds;
				// A product of zero or less means the step touched or crossed the end value. For
				// example, with end 0.5, a step from 0.51 to 0.478 gives 0.01 × −0.022 < 0, so
				// alpha snaps to 0.5 and fading stops.
				if ((alphaBefore - this.AlphaFadeEndValue) * (this.AlphaValue - this.AlphaFadeEndValue) <= 0)
					this.AlphaValue = this.AlphaFadeEndValue;
				this.AlphaValue = MathHelper.Clamp(this.AlphaValue, 0, 1);
				// The byte cast truncates, so an alpha of 0.5 gives 127.
				this.Color.A = (byte)(this.AlphaValue * 255);
			}
		}

		/// <summary>
		/// Keeps the offset gained from scrolling. With original (100,100) and position (100,80),
		/// moving the original to (200,100) puts the position at (200,80).
		/// </summary>
		public void UpdateOriginalPosition(Vector2 p_UpdatedOriginalPosition)
		{
			this.Position = this.Position - this.OriginalPosition + p_UpdatedOriginalPosition;
			this.OriginalPosition = p_UpdatedOriginalPosition;
		}

		/// <summary>
		/// Shifts both points by the same delta, so the scroll offset between them is unchanged.
		/// </summary>
		public void UpdateOriginalPositionIncremental(Vector2 p_IncrementalChangeToOriginalPosition)
		{
			this.Position += p_IncrementalChangeToOriginalPosition;
			this.OriginalPosition += p_IncrementalChangeToOriginalPosition;
		}

		/// <summary>
		/// Returns an offset inside the text's measured size. For text measuring 80×20, Mid gives
		/// (40,10), BotRight gives (80,20) and TopLeft gives (0,0).
		/// </summary>
		Vector2 GetOrigin(OriginType p_OriginType)
		{
			Vector2 FontWidthHeight = this.Font.MeasureString(this.Text);
			switch (p_OriginType)
			{
				case OriginType.BotLeft:
					FontWidthHeight.X = 0;
					break;
				case OriginType.BotMid:
					FontWidthHeight.X /= 2;
					break;
				case OriginType.BotRight:
					// Font width is alrdy enough
					break;
				case OriginType.MidLeft:
					FontWidthHeight.X = 0;
					FontWidthHeight.Y /= 2;
					break;
				case OriginType.Mid:
					FontWidthHeight.X /= 2;
					FontWidthHeight.Y /= 2;
					break;
				case OriginType.MidRight:
					FontWidthHeight.Y /= 2;
					break;
				case OriginType.TopLeft:
					FontWidthHeight = Vector2.Zero;
					break;
				case OriginType.TopMid:
					FontWidthHeight.Y = 0;
					FontWidthHeight.X /= 2;
					break;
				case OriginType.TopRight:
					FontWidthHeight.Y = 0;
					break;
			}
			// Computed only here, so later changes to Text or Font leave Origin as it was.
			return FontWidthHeight;
		}
	}
}
