/*
 * Shows a six-page illustrated help screen for the hex tile board game, drawn over a dimmed
 * gradient, that the player flips through with left and right and leaves with Back or B.
 * HandleInput changes currentPage and Draw renders whichever page that field names. Update and
 * HandleInput share timeSinceIncrement, so that holding a direction flips pages at a limited rate.
 * The exiting flag, set by HandleInput, makes Draw stop drawing. LoadContent must run before Draw,
 * because Draw uses the font and textures without null checks.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using HexTileBoard;
#endregion

namespace ScreenManagement
{
	internal class HowToPlayScreen : MenuScreen
    {
		/// <summary>
		/// Created on the first LoadContent call and reused after that; every asset this screen
		/// uses is loaded through it.
		/// </summary>
		ContentManager content;
        SpriteFont spriteFont;
		/// <summary>
		/// Seconds since the last page flip. A flip needs a value above 0.3, and Update stops
		/// adding once the value passes 0.5, so the number stays small however long the screen is
		/// open.
		/// </summary>
		double timeSinceIncrement = 0;
        
        /// <summary>
        /// To prevent strange input issues
        /// </summary>
        bool exiting = false;
        /// <summary>
        /// Y position of the top text block on the pages. Most images and later text blocks are
        /// placed at this value plus a multiple of the font's LineSpacing, so changing it shifts
        /// those together; the page indicator and some page 2 and page 3 elements use fixed
        /// coordinates instead.
        /// </summary>
        int yRoot = 92;

        /// <summary>
        /// One-based page number, valid from 1 to maxPages; Draw's switch has one case for each
        /// value.
        /// </summary>
        int currentPage;
        /// <summary>
        /// Must equal the number of page cases in Draw, or the indicator and wrap-around will
        /// disagree with what is drawn.
        /// </summary>
        int maxPages;

        /// <summary>
        /// Stretched over the whole 1280x720 area behind every page.
        /// </summary>
        Texture2D gradient;

        Texture2D texHill;
        Texture2D texGrass;
        Texture2D texTree;
        /// <summary>
        /// The three offensive influence icons are drawn side by side on page 4, next to the text
        /// about levels 1 to 3.
        /// </summary>
        Texture2D texInfluenceO1;
        Texture2D texInfluenceO2;
        Texture2D texInfluenceO3;
        /// <summary>
        /// Shown next to the hill icon on page 3.
        /// </summary>
        Texture2D texInfluenceD;
        Texture2D texBridge;

        /// <summary>
        /// Page 5 illustration of opposing towers cancelling influence; texInfluenceCompare is the
        /// page 1 illustration.
        /// </summary>
        Texture2D texCompare;
        Texture2D texInfluenceCompare;

        /// <summary>
        /// Five resource icons drawn in one row on page 2.
        /// </summary>
        Texture2D texClay;
        Texture2D texIron;
        Texture2D texStone;
        Texture2D texWheat;
        Texture2D texWood;

		public HowToPlayScreen() : base("")
        {
			// Paging starts on the first page each time a new screen object is built.
			currentPage = 1;
            maxPages = 6;
		}

		/// <summary>
		/// Load graphics content for the screen.
		/// </summary>
		public override void LoadContent()
        {
			// The ContentManager uses the game's service container with "Content" as its root, so
			// each asset path below is relative to that folder.
			if (content == null)
				content = new ContentManager(ScreenManager.Game.Services, "Content");

            spriteFont = content.Load<SpriteFont>("Fonts/gameFontSmall");
            gradient = content.Load<Texture2D>("Textures/Screens/Gradient");
            texHill = content.Load<Texture2D>("Textures/Icons/texHill");
            texGrass = content.Load<Texture2D>("Textures/Icons/texGrass");
            texTree = content.Load<Texture2D>("Textures/Icons/texTree");
            texInfluenceD = content.Load<Texture2D>("Textures/Icons/texInfDefensive");
            texInfluenceO1 = content.Load<Texture2D>("Textures/Icons/texInfO1");
            texInfluenceO2 = content.Load<Texture2D>("Textures/Icons/texInfO2");
            texInfluenceO3 = content.Load<Texture2D>("Textures/Icons/texInfO3");

            texCompare = content.Load<Texture2D>("Textures/Icons/compare");
            texInfluenceCompare = content.Load<Texture2D>("Textures/Icons/texCompareInfluence");

            texClay = content.Load<Texture2D>("Textures/Resources/clay_s");
            texIron = content.Load<Texture2D>("Textures/Resources/iron_s");
            texStone = content.Load<Texture2D>("Textures/Resources/stone_s");
            texWheat = content.Load<Texture2D>("Textures/Resources/wheat_s");
            texWood = content.Load<Texture2D>("Textures/Resources/wood_s");
            
            texBridge = content.Load<Texture2D>("Textures/Icons/texBridge");
		}

		/// <summary>
		/// Responds to user input, allowing the user to flip between the pages
		/// or to leave the screen.
		/// </summary>
		public override void HandleInput(GameTime gameTime, InputState input)
        {
			// The three checks form an else-if chain, so Right wins over Left and Left wins over
			// Back in a frame where several are held. Each check reads the keyboard and gamepad
			// state at the index from ControllingPlayer.Value, so a controlling player must be set
			// before input reaches this screen.
			if ((input.CurrentKeyboardStates[(int)ControllingPlayer.Value].IsKeyDown(Keys.Right) ||
				input.CurrentGamePadStates[(int)ControllingPlayer.Value].IsButtonDown(Buttons.DPadRight) ||
				input.CurrentGamePadStates[(int)ControllingPlayer.Value].IsButtonDown(Buttons.LeftThumbstickRight)) &&
				timeSinceIncrement > 0.3f)
            {
					// Resetting the timer means a held direction flips again only after Update has
					// added more than 0.3 seconds. At 60 frames per second that takes 19 frames
					// (19/60 ≈ 0.317 s).
					timeSinceIncrement = 0;
					currentPage++;
					// Wraps forward: from page 6, Right goes to page 1.
					if (currentPage > maxPages)
						currentPage = 1;
            }
            else if ((input.CurrentKeyboardStates[(int)ControllingPlayer.Value].IsKeyDown(Keys.Left) ||
			input.CurrentGamePadStates[(int)ControllingPlayer.Value].IsButtonDown(Buttons.DPadLeft) ||
			input.CurrentGamePadStates[(int)ControllingPlayer.Value].IsButtonDown(Buttons.LeftThumbstickLeft)) &&
			timeSinceIncrement > 0.3f)
            {
					// Uses the same 0.3 second gate as Right, so alternating quickly between Left
					// and Right is rate-limited as well.
					timeSinceIncrement = 0;
					currentPage--;
					// Wraps backward: from page 1, Left goes to page maxPages.
					if (currentPage < 1)
						currentPage = maxPages;
            }
            else if (input.CurrentKeyboardStates[(int)ControllingPlayer.Value].IsKeyDown(Keys.Back) ||
                input.CurrentGamePadStates[(int)ControllingPlayer.Value].IsButtonDown(Buttons.Back) ||
                input.CurrentGamePadStates[(int)ControllingPlayer.Value].IsButtonDown(Buttons.B))
            {
                // Exiting has no time gate and is checked only when neither direction fires. The
                // flag is set before ExitScreen so that later Draw calls draw nothing while the
                // screen leaves.
                exiting = true;
                ExitScreen();
            }

			// The base handler runs after the paging logic on every call, including the frame in
			// which exiting was set.
			base.HandleInput(gameTime, input);
		}

		/// <summary>
		/// Updates the screen.
		/// </summary>
		public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Accumulation stops once the value passes 0.5, and 0.5 is already above the 0.3 flip
            // threshold. Because the timer starts at 0, a direction held while the screen opens is
            // ignored until about 0.3 seconds have passed.
            if (timeSinceIncrement <= .5)
                timeSinceIncrement += gameTime.ElapsedGameTime.TotalSeconds;

			base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
		}

		/// <summary>
		/// Draws the screen.
		/// </summary>
		public override void Draw(GameTime gameTime)
        {
			// When exiting is true, nothing is drawn at all, including the base class's drawing.
			if (exiting == false)
			{
                // A single Begin/End pair wraps the gradient, the page content and the indicator,
                // so they are drawn in the order they are issued.
                ScreenManager.SpriteBatch.Begin();

                // Draw gradient
                ScreenManager.SpriteBatch.Draw(gradient, new Rectangle(0, 0, 1280, 720), new Color(.7f, .7f, .7f, .7f));

                // Draw page contents
				switch (currentPage)
				{
					//Page 1
					case 1:
                        // Every text block is drawn twice: first in black, offset by 2 pixels
                        // right and down, then in white at the real position, which gives a drop
                        // shadow.
                        ScreenManager.SpriteBatch.DrawString(spriteFont, "The challenge in this game is to occupy as much of the board as possible! You can win by\n   possessing a majority (60%) or maxing out your resources (99 a piece). There are\n        structures and actions you can use to claw your way to the top.", new Vector2(128 + 2, yRoot + 2), Color.Black);
                        ScreenManager.SpriteBatch.DrawString(spriteFont, "The challenge in this game is to occupy as much of the board as possible! You can win by\n   possessing a majority (60%) or maxing out your resources (99 a piece). There are\n        structures and actions you can use to claw your way to the top.", new Vector2(128, yRoot), Color.White);

                        // This block starts four font lines below yRoot: three lines for the first
                        // paragraph plus one blank line.
                        ScreenManager.SpriteBatch.DrawString(spriteFont, "The basic idea is to construct and upgrade your own towers, while simultaneously knocking\ndown your opponent's. Both actions require certain resources that can be collected as \nlong as you influence the tiles where they are located. This is visually indicated by your \nteam color and elevation - the higher the elevation, the more resources you get from the\n            tile. The greatest influence you can exert is a value of 3.", new Vector2(128 + 2, yRoot + spriteFont.LineSpacing*4 + 2), Color.Black);
                        ScreenManager.SpriteBatch.DrawString(spriteFont, "The basic idea is to construct and upgrade your own towers, while simultaneously knocking\ndown your opponent's. Both actions require certain resources that can be collected as \nlong as you influence the tiles where they are located. This is visually indicated by your \nteam color and elevation - the higher the elevation, the more resources you get from the\n            tile. The greatest influence you can exert is a value of 3.", new Vector2(128, yRoot + spriteFont.LineSpacing * 4), Color.White);

                        ScreenManager.SpriteBatch.Draw(texInfluenceCompare, new Rectangle(370, yRoot + spriteFont.LineSpacing * 10, 540, 240), Color.White);

						break;

					//Page 2
					case 2:
                        ScreenManager.SpriteBatch.DrawString(spriteFont, "In order to build towers or bridges, upgrade towers, or attack your opponents, you need\nresources. There are four (4) building resources (clay, stone, wheat and wood) and one (1)\nfor attacking (iron). They can be gathered at the end of every turn if they are in your\narea of influence, or they can be traded for when they are available, by accessing the\ntrade screen on your turn, using DPad up.Their icons and abbreviations are shown below:", new Vector2(128 + 2, yRoot + 2), Color.Black);
                        ScreenManager.SpriteBatch.DrawString(spriteFont, "In order to build towers or bridges, upgrade towers, or attack your opponents, you need\nresources. There are four (4) building resources (clay, stone, wheat and wood) and one (1)\nfor attacking (iron). They can be gathered at the end of every turn if they are in your\narea of influence, or they can be traded for when they are available, by accessing the\ntrade screen on your turn, using DPad up.Their icons and abbreviations are shown below:", new Vector2(128, yRoot), Color.White);

                        // The icons are 80x64 and sit 190 pixels apart from x 190 at a fixed y of
                        // 288, independent of yRoot.
                        ScreenManager.SpriteBatch.Draw(texClay, new Rectangle(190, 288, 80, 64), Color.White);
                        ScreenManager.SpriteBatch.Draw(texIron, new Rectangle(380, 288, 80, 64), Color.White);
                        ScreenManager.SpriteBatch.Draw(texStone, new Rectangle(570, 288, 80, 64), Color.White);
                        ScreenManager.SpriteBatch.Draw(texWheat, new Rectangle(760, 288, 80, 64), Color.White);
                        ScreenManager.SpriteBatch.Draw(texWood, new Rectangle(950, 288, 80, 64), Color.White);

                        // The labels go 8 pixels below the icons (288 + 64 + 8 = 360) and start 20
                        // pixels left of each icon's x. The shadow copies use -18 and 362 to keep
                        // the same 2-pixel offset.
                        ScreenManager.SpriteBatch.DrawString(spriteFont, "Clay (C)", new Vector2(190 - 18, 362), Color.Black);
                        ScreenManager.SpriteBatch.DrawString(spriteFont, "Clay (C)", new Vector2(190 - 20, 360), Color.White);

                        ScreenManager.SpriteBatch.DrawString(spriteFont, "Iron (I)", new Vector2(380 - 18, 362), Color.Black);
                        ScreenManager.SpriteBatch.DrawString(spriteFont, "Iron (I)", new Vector2(380 - 20, 360), Color.White);

                        ScreenManager.SpriteBatch.DrawString(spriteFont, "Stone (S)", new Vector2(570 - 18, 362), Color.Black);
                        ScreenManager.SpriteBatch.DrawString(spriteFont, "Stone (S)", new Vector2(570 - 20, 360), Color.White);

                        ScreenManager.SpriteBatch.DrawString(spriteFont, "Wheat (H)", new Vector2(760 - 18, 362), Color.Black);
                        ScreenManager.SpriteBatch.DrawString(spriteFont, "Wheat (H)", new Vector2(760 - 20, 360), Color.White);

                        ScreenManager.SpriteBatch.DrawString(spriteFont, "Wood (W)", new Vector2(950 - 18, 362), Color.Black);
                        ScreenManager.SpriteBatch.DrawString(spriteFont, "Wood (W)", new Vector2(950 - 20, 360), Color.White);

                        // This block is placed from the top of the screen (12 lines + 64 pixels),
                        // not from yRoot, so moving yRoot does not move it.
                        ScreenManager.SpriteBatch.DrawString(spriteFont, "It requires one (1) iron to attack and reduce an opposing influence tower or bridge that\n    is in range. Buildings can be constructed according to the costs on the next page;\n     influence towers must be built ongrass or trees, defensive towers on hills, \n                                   and bridges on water.", new Vector2(128 + 2, spriteFont.LineSpacing * 12 + 64 + 2), Color.Black);
                        ScreenManager.SpriteBatch.DrawString(spriteFont, "It requires one (1) iron to attack and reduce an opposing influence tower or bridge that\n    is in range. Buildings can be constructed according to the costs on the next page;\n     influence towers must be built ongrass or trees, defensive towers on hills, \n                                   and bridges on water.", new Vector2(128, spriteFont.LineSpacing * 12 + 64), Color.White);

                        break;
					case 3:
                        ScreenManager.SpriteBatch.DrawString(spriteFont, "Defensive structures cannot be upgraded, have short firing range, and are more expensive, \n    but cannot be destroyed. They must be built on hills and are useful for securing \n  bottlenecks and clay. They provide 1 influence to neighboring tiles and cost 20 wood,\n                                       stone and clay.", new Vector2(128 + 2, yRoot + 2), Color.Black);
                        ScreenManager.SpriteBatch.DrawString(spriteFont, "Defensive structures cannot be upgraded, have short firing range, and are more expensive, \n    but cannot be destroyed. They must be built on hills and are useful for securing \n  bottlenecks and clay. They provide 1 influence to neighboring tiles and cost 20 wood,\n                                       stone and clay.", new Vector2(128, yRoot), Color.White);

                        // Both icons are 180 pixels square, five font lines below yRoot, just
                        // under the four-line paragraph.
                        ScreenManager.SpriteBatch.Draw(texHill, new Rectangle(360, yRoot + spriteFont.LineSpacing * 5, 180, 180), Color.White);
                        ScreenManager.SpriteBatch.Draw(texInfluenceD, new Rectangle(710, yRoot + spriteFont.LineSpacing * 5, 180, 180), Color.White);

                        // The offset of 200 (202 for the shadow) is the 180-pixel icon height plus
                        // a 20-pixel gap, which keeps this paragraph just under the icons.
                        ScreenManager.SpriteBatch.DrawString(spriteFont, "Since water tiles block the spread of influence, adding a bridge will allow the influence  \nto spread. They require 10 wood and 5 clay/stone to construct and can be used by anyone.", new Vector2(128 + 2, yRoot + spriteFont.LineSpacing * 5 + 202), Color.Black);
                        ScreenManager.SpriteBatch.DrawString(spriteFont, "Since water tiles block the spread of influence, adding a bridge will allow the influence  \nto spread. They require 10 wood and 5 clay/stone to construct and can be used by anyone.", new Vector2(128, yRoot + spriteFont.LineSpacing * 5 + 200), Color.White);

                        // The bridge icon uses fixed coordinates and does not follow yRoot or the
                        // font's LineSpacing.
                        ScreenManager.SpriteBatch.Draw(texBridge, new Rectangle(570, 510, 140, 140), Color.White);

						break;
					case 4:
                        ScreenManager.SpriteBatch.DrawString(spriteFont, "Influence structures are cheaper and can be built on grass or trees, but can be attacked\n/destroyed. They can, however, be upgraded to increase nearby influence, and can attack\n  further once upgraded. They provide 1 to 3 influence to neighboring tiles and cost\n5 wood/stone/clay, 2 wheat for level 1, 10 wood/clay, 5 stone, and 2 wheat for level 2,\n              and 20 wood, 10 clay, 15 stone, 5 wheat for level 3.", new Vector2(128 + 2, yRoot + 2), Color.Black);
                        ScreenManager.SpriteBatch.DrawString(spriteFont, "Influence structures are cheaper and can be built on grass or trees, but can be attacked\n/destroyed. They can, however, be upgraded to increase nearby influence, and can attack\n  further once upgraded. They provide 1 to 3 influence to neighboring tiles and cost\n5 wood/stone/clay, 2 wheat for level 1, 10 wood/clay, 5 stone, and 2 wheat for level 2,\n              and 20 wood, 10 clay, 15 stone, 5 wheat for level 3.", new Vector2(128, yRoot), Color.White);

                        // The grass and tree icons are 120 pixels tall and begin six lines down,
                        // one line under the five-line paragraph.
                        ScreenManager.SpriteBatch.Draw(texGrass, new Rectangle(390, yRoot + spriteFont.LineSpacing * 6, 120, 120), Color.White);
                        ScreenManager.SpriteBatch.Draw(texTree, new Rectangle(740, yRoot + spriteFont.LineSpacing * 6, 120, 120), Color.White);

                        // The three influence icons start exactly 120 pixels lower, directly under
                        // the grass and tree row. They are 200 wide and spaced 250 apart from x
                        // 275.
                        ScreenManager.SpriteBatch.Draw(texInfluenceO1, new Rectangle(275, yRoot + spriteFont.LineSpacing * 6 + 120, 200, 200), Color.White);
                        ScreenManager.SpriteBatch.Draw(texInfluenceO2, new Rectangle(525, yRoot + spriteFont.LineSpacing * 6 + 120, 200, 200), Color.White);
                        ScreenManager.SpriteBatch.Draw(texInfluenceO3, new Rectangle(775, yRoot + spriteFont.LineSpacing * 6 + 120, 200, 200), Color.White);
                        
						break;
					case 5:
                        ScreenManager.SpriteBatch.DrawString(spriteFont, "The first player is randomly selected when the game loads, and each player takes turns \n   placing one tower. After the towers are built, the play continues with each player\n   upgrading and attacking as possible. Towers can only be built on or near existing \n influence; multiple towers combine their influence. Competing towers on opposite sides\nreduce their opponent's influence in the area (as below, red and blue negate influence\n          in the middle where it is equal, and win where one side has more).", new Vector2(128 + 2, yRoot + 2), Color.Black);
                        ScreenManager.SpriteBatch.DrawString(spriteFont, "The first player is randomly selected when the game loads, and each player takes turns \n   placing one tower. After the towers are built, the play continues with each player\n   upgrading and attacking as possible. Towers can only be built on or near existing \n influence; multiple towers combine their influence. Competing towers on opposite sides\nreduce their opponent's influence in the area (as below, red and blue negate influence\n          in the middle where it is equal, and win where one side has more).", new Vector2(128, yRoot), Color.White);

                        // Starts six lines plus 20 pixels below yRoot, under the six-line
                        // paragraph.
                        ScreenManager.SpriteBatch.Draw(texCompare, new Rectangle(360, yRoot + spriteFont.LineSpacing * 6 + 20, 560, 400), Color.White);

						break;
                    case 6:
                        // The leading newline pushes the first visible line down by one font line.
                        ScreenManager.SpriteBatch.DrawString(spriteFont, "\nA few things to note: \n    > Sand and water block influence, but water can be bypassed by building a bridge.\n    > Mountains reduce distant influence, so you may need to build more/better towers. \n    > Each turn, a new resource is offered for trade; this is opened/closed by \n      up/down on the DPad. Only the current player can trade!\n    > Players with all towers destroyed will be allowed to restart with a minimum\n      resource allotment.\n    > A good defense is the best offense, so use bottlenecks and the occasional\n      expensive defensive tower.\n    > The camera can be rotated and zoomed using the shoulders/bumpers.\n      It can be reset by clicking down on the left thumbstick.\n\n\n\n                                              Good luck!", new Vector2(128 + 2, yRoot + 2), Color.Black);
                        ScreenManager.SpriteBatch.DrawString(spriteFont, "\nA few things to note: \n    > Sand and water block influence, but water can be bypassed by building a bridge.\n    > Mountains reduce distant influence, so you may need to build more/better towers. \n    > Each turn, a new resource is offered for trade; this is opened/closed by \n      up/down on the DPad. Only the current player can trade!\n    > Players with all towers destroyed will be allowed to restart with a minimum\n      resource allotment.\n    > A good defense is the best offense, so use bottlenecks and the occasional\n      expensive defensive tower.\n    > The camera can be rotated and zoomed using the shoulders/bumpers.\n      It can be reset by clicking down on the left thumbstick.\n\n\n\n                                              Good luck!", new Vector2(128, yRoot), Color.White);

                        break;
                    default:
						// Reached only if currentPage is outside 1 to maxPages. Nothing is drawn
						// for the page that frame, and the indicator below then shows page 1.
						currentPage = 1;
						break;
				}

                // Sits at y 60 (62 for the shadow), above yRoot. It is centred using the width of
                // the fixed string "<   1/1   >" rather than the real text. For example, "<   3/6
                // >" has the same number of characters, so while both numbers are single digits
                // the widths match only roughly, depending on the font's glyph widths.
                ScreenManager.SpriteBatch.DrawString(spriteFont, "<   " + currentPage + "/" + maxPages + "   >",new Vector2((ScreenManager.GraphicsDevice.Viewport.Width / 2) - (spriteFont.MeasureString("<   1/1   >").X / 2) + 2, 62), Color.Black);
                ScreenManager.SpriteBatch.DrawString(spriteFont, "<   " + currentPage + "/" + maxPages + "   >", new Vector2((ScreenManager.GraphicsDevice.Viewport.Width / 2) - (spriteFont.MeasureString("<   1/1   >").X / 2), 60), Color.White);

                // End must come before base.Draw, so that the base class's drawing is not issued
                // inside this batch.
                ScreenManager.SpriteBatch.End();

				base.Draw(gameTime);
			}
		}
	}
}
