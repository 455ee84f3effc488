/*
 * Lets the player set each of four teams to Local, AI or Closed, choose a board size, and start a
 * game. Every change goes through SetMenuEntryText, whether it comes from selecting an entry or
 * from left and right input. That method rewrites the labels and recounts the local teams, the AI
 * teams and the need flags. Start reads those counts: with one local team, or with none but some
 * AI, it loads the game at once. With more local teams it pairs controllers through a chain of
 * message boxes, loading the game once every Local team has a controller.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using HexTileBoard;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace ScreenManagement
{
    /// <summary>
    /// The options screen lets the user change the game's settings.
    /// </summary>
    class OptionsMenuScreen : MenuScreen
    {
        #region Fields

        /// <summary>
        /// Their labels are not fixed; SetMenuEntryText rewrites them from the current settings
        /// after every change.
        /// </summary>
        MenuEntry blueMenuEntry;
        MenuEntry redMenuEntry;
        MenuEntry greenMenuEntry;
        MenuEntry yellowMenuEntry;
        MenuEntry boardSize;
        MenuEntry terrainType;

        /// <summary>
        /// Recounted from scratch in each SetMenuEntryText call; PlayGameMenuEntrySelected reads
        /// them to choose between starting at once and pairing controllers.
        /// </summary>
        private int numLocalPlayers;
        private int numAIPlayers;

        /// <summary>
        /// Values are stepped by incrementing or decrementing the underlying number: Local is 0 and
        /// Closed is 2, so one past Closed (3) wraps to Local and one before Local (-1) wraps to
        /// Closed.
        /// </summary>
        private enum PlayerType: Int16 { Local, AI, Closed}
        /// <summary>
        /// Blue and red start at the enum default, Local, so a new screen offers two local teams
        /// with green and yellow closed.
        /// </summary>
        private PlayerType bluePlayer;
        private PlayerType redPlayer;
        private PlayerType greenPlayer = PlayerType.Closed;
        private PlayerType yellowPlayer = PlayerType.Closed;
        /// <summary>
        /// True means the team is Local and must be bound to a controller before the game can
        /// start. SetMenuEntryText overwrites all four from the team settings, so these initial
        /// values only hold until the constructor calls it.
        /// </summary>
        private Boolean needBlue = true, needRed = true, needGreen, needYellow;

        private BoardSize currentSize = BoardSize.Large;
        /// <summary>
        /// Tells ConfirmMessageBoxAccepted which team the open pairing prompt is for; it is set
        /// just before each prompt is shown, and that handler only records an index for Red, Green
        /// or Yellow.
        /// </summary>
        private PlayerColor retrievingIndexFor = (PlayerColor) (-1);
        /// <summary>
        /// Controller bound to each team, null until paired. They persist between Start presses, so
        /// the pairing checks skip any team that already has a value, and ConfirmMessageBoxRejected
        /// clears them all.
        /// </summary>
        private PlayerIndex? blueIndex = null;
        private PlayerIndex? redIndex = null;
        private PlayerIndex? greenIndex = null;
        private PlayerIndex? yellowIndex = null;

        SpriteBatch spriteBatch;
        ContentManager content;
        SpriteFont spriteFont;
        Texture2D gradient;
        /// <summary>
        /// Chosen once, when the screen object is constructed, so the same hint stays on screen for
        /// as long as this screen is open.
        /// </summary>
        String selectedHint = "Hint: " + BoardVariables.GameHints[BoardConstructor.random.Next(0, BoardVariables.GameHints.Length)];

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public OptionsMenuScreen() : base("Options")
        {
             // Entries start blank; SetMenuEntryText fills in their labels and must run after all
             // five exist because it writes to each one.
             blueMenuEntry = new MenuEntry(string.Empty);
             redMenuEntry = new MenuEntry(string.Empty);
             greenMenuEntry = new MenuEntry(string.Empty);
             yellowMenuEntry = new MenuEntry(string.Empty);
             boardSize = new MenuEntry(string.Empty);

             SetMenuEntryText();

            // Start and Back keep these fixed labels; SetMenuEntryText never touches them.
            MenuEntry playGameMenuEntry = new MenuEntry("Start");
            MenuEntry back = new MenuEntry("Back");

            // Hook up menu event handlers.
            blueMenuEntry.Selected += BlueMenuEntrySelected;
            redMenuEntry.Selected += RedMenuEntrySelected;
            greenMenuEntry.Selected += GreenMenuEntrySelected;
            yellowMenuEntry.Selected += YellowMenuEntrySelected;
            boardSize.Selected += BoardSizeMenuEntrySelected;
            playGameMenuEntry.Selected += PlayGameMenuEntrySelected;
            // Back reuses the inherited OnCancel handling rather than a handler of its own.
            back.Selected += OnCancel;
            

            // Add entries to the menu.
            MenuEntries.Add(blueMenuEntry);
            MenuEntries.Add(redMenuEntry);
            MenuEntries.Add(greenMenuEntry);
            MenuEntries.Add(yellowMenuEntry);
            MenuEntries.Add(boardSize);
            MenuEntries.Add(playGameMenuEntry);
            MenuEntries.Add(back);
        }

        public override void LoadContent()
        {
            base.LoadContent();
            spriteBatch = new SpriteBatch(ScreenManager.GraphicsDevice);
            // This screen gets its own content manager rather than the game's shared one, and
            // unloads it when the screen is removed.
            content = new ContentManager(ScreenManager.Game.Services, "Content");
            spriteFont = content.Load<SpriteFont>("Fonts/gameFontSmall");
            gradient = content.Load<Texture2D>("Textures/Screens/Gradient");
        }

        public override void UnloadContent()
        {
            // Releases only what was loaded through this screen's own manager.
            content.Unload();
        }

        /// <summary>
        /// Fills in the latest values for the options screen menu text.
        /// </summary>
        private void SetMenuEntryText()
        {
            // Enum values print by name, so a label reads like "Blue Team: AI".
            blueMenuEntry.Text = "Blue Team: " + bluePlayer;
            redMenuEntry.Text = "Red Team: " + redPlayer;
            greenMenuEntry.Text = "Green Team: " + greenPlayer;
            yellowMenuEntry.Text = "Yellow Team: " + yellowPlayer;
            boardSize.Text = "Size: " + currentSize;
            // Counts are zeroed and rebuilt from all four teams each time, so they stay in step
            // with the settings however often this runs.
            numLocalPlayers = 0;
            numAIPlayers = 0;

            // Each team sets its need flag only when Local and adds to the AI count only when AI;
            // a Closed team counts toward neither. Example: Blue Local, Red AI, Green Closed,
            // Yellow Local gives two local, one AI, and needBlue and needYellow true.
            if (bluePlayer == PlayerType.Local)
            {
              needBlue = true;
              numLocalPlayers ++;
            }
            else 
            {
              needBlue = false;
              if (bluePlayer == PlayerType.AI)
              {
                    numAIPlayers++;
              }
            }
            if (redPlayer == PlayerType.Local)
            {
              needRed = true;
              numLocalPlayers++;
            }
            else 
            {
              needRed = false;
              if (redPlayer == PlayerType.AI)
              {
                  numAIPlayers++;
              }
            }
            if (yellowPlayer == PlayerType.Local)
            {
              needYellow = true;
              numLocalPlayers++;
            }
            else
            {
              needYellow = false;
              if (yellowPlayer == PlayerType.AI)
              {
                  numAIPlayers++;
              }
            }
            if (greenPlayer == PlayerType.Local)
            {
              needGreen = true;
              numLocalPlayers++;
            }
            else
            {
              needGreen = false;
              if (greenPlayer == PlayerType.AI)
              {
                  numAIPlayers++;
              }
            }
        }

        #endregion

        #region Draw

        public override void Draw(
            GameTime gameTime)
        {
            // The strip and hint are drawn after base.Draw, so they appear over whatever the base
            // screen draws.
            base.Draw(gameTime);
            spriteBatch.Begin();
            // A strip 120 pixels tall whose top sits 160 pixels above the bottom edge, tinted half
            // grey at half alpha; on a 720-pixel-high viewport it spans y 560 to 680.
            spriteBatch.Draw(gradient, new Rectangle(0, ScreenManager.GraphicsDevice.Viewport.Bounds.Height - 160,
                        ScreenManager.GraphicsDevice.Viewport.Bounds.Width, 120),
                        new Color(.5f,.5f,.5f,.5f));
            // Centred by subtracting half the measured string width from half the viewport width,
            // and placed 140 pixels above the bottom, inside the strip; on a 1280-wide viewport a
            // 400-pixel hint starts at x 440.
            spriteBatch.DrawString(spriteFont, selectedHint, 
                new Vector2(ScreenManager.GraphicsDevice.Viewport.Bounds.Width / 2 - spriteFont.MeasureString(selectedHint).X / 2,
                            ScreenManager.GraphicsDevice.Viewport.Bounds.Height - 140f), 
                Color.White);
            spriteBatch.End();
        }
        #endregion
        #region Handle Input

        /// <summary>
        /// Event handler for when the Blue Team menu entry is selected.
        /// </summary>
        void BlueMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
          // Incrementing moves Local to AI to Closed, and stepping past Closed wraps back to
          // Local. The other team handlers and HandleInput's right branch repeat this same cycle.
          bluePlayer = (PlayerType)(++bluePlayer);
          if (bluePlayer > PlayerType.Closed)
            bluePlayer = PlayerType.Local;

          SetMenuEntryText();
        }

      /// <summary>
      /// Event handler for when the Red Team menu entry is selected.
      /// </summary>
      void RedMenuEntrySelected(object sender, PlayerIndexEventArgs e)
      {
          redPlayer =(PlayerType)( ++redPlayer);
          if (redPlayer > PlayerType.Closed)
           redPlayer = PlayerType.Local;

          SetMenuEntryText();

      }

      /// <summary>
      /// Event handler for when the Green Team menu entry is selected.
      /// </summary>
      void GreenMenuEntrySelected(object sender, PlayerIndexEventArgs e)
      {
        greenPlayer = (PlayerType)(++greenPlayer);
        if (greenPlayer > PlayerType.Closed)
            greenPlayer = PlayerType.Local;

          SetMenuEntryText();
      }

      /// <summary>
      /// Event handler for when the Yellow Team menu entry is selected.
      /// </summary>
      void YellowMenuEntrySelected(object sender, PlayerIndexEventArgs e)
      {
          yellowPlayer = (PlayerType)(++yellowPlayer);
          if (yellowPlayer > PlayerType.Closed)
              yellowPlayer = PlayerType.Local;

          SetMenuEntryText();
      }

      /// <summary>
      /// Event handler for when the Board Size menu entry is selected.
      /// </summary>
      void BoardSizeMenuEntrySelected(object sender, PlayerIndexEventArgs e)
      {
        // Steps forward through Tiny, Medium, Large, Huge and Enormous, wrapping from Enormous to
        // Tiny; HandleInput's left branch walks the same ring backwards.
        switch (currentSize)
        {
          case BoardSize.Tiny:
            currentSize = BoardSize.Medium;
            break;
          case BoardSize.Medium:
            currentSize = BoardSize.Large;
            break;
          case BoardSize.Large:
            currentSize = BoardSize.Huge;
            break;
          case BoardSize.Huge:
            currentSize = BoardSize.Enormous;
            break;
          case BoardSize.Enormous:
            currentSize = BoardSize.Tiny;
            break;
        }

        SetMenuEntryText();
      }

        /// <summary>
        /// Event handler for when the Start menu entry is selected.
        /// </summary>
        void PlayGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Stays true unless the trial check below blocks the start.
            Boolean loadGame = true;
            // In trial mode, sizes ranked above Large in BoardSize do not load. The screen either
            // opens the marketplace for the controlling player or shows a message box explaining
            // why.
            if (currentSize > BoardSize.Large && Guide.IsTrialMode)
            {
                loadGame = false;
                // Looks up the gamer signed in on the controller that owns this screen; a null
                // result means nobody is signed in there, which gets the sign-in message instead.
                SignedInGamer gamer = Gamer.SignedInGamers[ControllingPlayer.Value];
                if (gamer != null)
                {
                    // Only an account allowed to buy content is sent to the marketplace; any other
                    // account gets a message box naming the privilege it lacks.
                    if (gamer.Privileges.AllowPurchaseContent)
                    {
                        Guide.ShowMarketplace(ControllingPlayer.Value);
                    }
                    else
                    {
                        MessageBoxScreen NoMP = new MessageBoxScreen("Please use an account with purchase privileges\nto play this version!");
                        ScreenManager.AddScreen(NoMP, ControllingPlayer);
                    }
                }
                else
                {
                  MessageBoxScreen NoMP = new MessageBoxScreen("Please sign in to an account with purchase privileges\nto play this version!");
                        ScreenManager.AddScreen(NoMP, ControllingPlayer);
                }
            }
            // Because && binds tighter than ||, the test below reads as one local team, or no
            // local team with at least one AI team. With every team Closed, neither branch finds a
            // team to pair, so pressing Start does nothing.
            if (loadGame)
            {

            // With exactly one local team, or only AI teams, no pairing is needed: a local team
            // plays with the controller that pressed Start.
            if (numLocalPlayers == 1 || numLocalPlayers == 0 && numAIPlayers > 0)
            {
                // Check number of players
                // If there's 1, look for the index of the player you need.
                // Load loading screen

                LoadingScreen.Load(ScreenManager, true, ControllingPlayer,
                                      new GameplayScreen(null,  
                                                        bluePlayer == PlayerType.AI, 
                                                        bluePlayer == PlayerType.Local ? ControllingPlayer : null,
                                                        redPlayer == PlayerType.AI,
                                                        redPlayer == PlayerType.Local ? ControllingPlayer : null,
                                                        greenPlayer == PlayerType.AI,
                                                        greenPlayer == PlayerType.Local ? ControllingPlayer : null,
                                                        yellowPlayer == PlayerType.AI,
                                                        yellowPlayer == PlayerType.Local ? ControllingPlayer : null,
                                                        currentSize));
            }
            else
            {

                // if local players exist, go in order of Blue, Red, Green, Yellow and read in the controllers.
                String prompt = "";
                // The controller that pressed Start is bound to the first Local team in blue, red,
                // green, yellow order, and the prompt opens by saying so. Example: Blue Closed,
                // Red and Yellow Local binds Red here, so the red check below is skipped and the
                // first prompt asks for yellow.
                if (needBlue)
                {
                    blueIndex = ControllingPlayer;
                    prompt += "Blue has controller " + blueIndex.ToString() + ".\n";
                }
                else if (needRed)
                {
                    redIndex = ControllingPlayer;
                    prompt += "Red has controller " + redIndex.ToString() + ".\n";
                }
                else if (needGreen)
                {
                    greenIndex = ControllingPlayer;
                    prompt += "Green has controller " + greenIndex.ToString() + ".\n";
                }
                else if (needYellow)
                {
                    yellowIndex = ControllingPlayer;
                    prompt += "Yellow has controller " + yellowIndex.ToString() + ".\n";
                }

                // Only one prompt opens here, for the next Local team still lacking a controller;
                // ConfirmMessageBoxAccepted opens each later prompt as the previous one is
                // accepted.
                if (needRed && !redIndex.HasValue)
                {
                    retrievingIndexFor = PlayerColor.Red;
                    MessageBoxScreen confirmHandshakeMessageBox = new MessageBoxScreen(prompt + "Please hit 'A' on the the red player's controller:");

                    confirmHandshakeMessageBox.Accepted += ConfirmMessageBoxAccepted;
                    confirmHandshakeMessageBox.Cancelled += ConfirmMessageBoxRejected;

                    // Added with no controlling player; ConfirmMessageBoxAccepted reads the
                    // accepting controller from its event args and binds it to the team.
                    ScreenManager.AddScreen(confirmHandshakeMessageBox, null);
                }
                else if (needGreen && !greenIndex.HasValue)
                {
                    retrievingIndexFor = PlayerColor.Green;
                    MessageBoxScreen confirmHandshakeMessageBox = new MessageBoxScreen(prompt + "Please hit 'A' on the the green player's controller:");

                    confirmHandshakeMessageBox.Accepted += ConfirmMessageBoxAccepted;
                    confirmHandshakeMessageBox.Cancelled += ConfirmMessageBoxRejected;

                    ScreenManager.AddScreen(confirmHandshakeMessageBox, null);
                }
                else if (needYellow && !yellowIndex.HasValue)
                {
                    retrievingIndexFor = PlayerColor.Yellow;
                    MessageBoxScreen confirmHandshakeMessageBox = new MessageBoxScreen(prompt + "Please hit 'A' on the the yellow player's controller:");

                    confirmHandshakeMessageBox.Accepted += ConfirmMessageBoxAccepted;
                    confirmHandshakeMessageBox.Cancelled += ConfirmMessageBoxRejected;

                    ScreenManager.AddScreen(confirmHandshakeMessageBox, null);
                }
            }
            }
        }

        /// <summary>
        /// Left and right step the selected entry backwards and forwards. Selecting an entry only
        /// steps forwards, through the handlers above. Back needs a new press, so a button still held
        /// from cancelling a pairing prompt does not leave the screen too.
        /// </summary>
        public override void HandleInput(GameTime _gameTime, InputState input)
        {
            // Every check here reads ControllingPlayer.Value, so only that player's input changes
            // options, and the screen needs a controlling player to handle input at all.
            if (input.IsNewButtonPress(Buttons.LeftShoulder, ControllingPlayer.Value) ||
                input.IsNewButtonPress(Buttons.LeftTrigger, ControllingPlayer.Value) ||
                input.IsNewButtonPress(Buttons.DPadLeft, ControllingPlayer.Value) ||
                input.IsNewKeyPress(Keys.Left, ControllingPlayer.Value))
            {
                // Cases follow the entry order from the constructor. On Start (5) or Back (6) no
                // value changes, but SetMenuEntryText still runs.
                switch (SelectedEntry)
                {
                    case 0:
                        // Decrementing Local (0) gives -1, which the check below turns into
                        // Closed, so the left cycle is Local, Closed, AI, Local.
                        bluePlayer = (PlayerType)(--bluePlayer);
                        if (bluePlayer < 0)
                            bluePlayer = PlayerType.Closed;
                        break;
                    case 1:
                        redPlayer = (PlayerType)(--redPlayer);
                        if (redPlayer < 0)
                          redPlayer = PlayerType.Closed;
                        break;
                    case 2:
                        greenPlayer = (PlayerType)(--greenPlayer);
                        if (greenPlayer < 0)
                          greenPlayer = PlayerType.Closed;
                        break;
                    case 3:
                        yellowPlayer = (PlayerType)(--yellowPlayer);
                        if (yellowPlayer < 0)
                          yellowPlayer = PlayerType.Closed;
                        break;
                    case 4:
                        // Reverse of the forward ring, so Tiny wraps round to Enormous.
                        switch (currentSize)
                        {
                            case BoardSize.Tiny:
                                currentSize = BoardSize.Enormous;
                                break;
                            case BoardSize.Medium:
                                currentSize = BoardSize.Tiny;
                                break;
                            case BoardSize.Large:
                                currentSize = BoardSize.Medium;
                                break;
                            case BoardSize.Huge:
                                currentSize = BoardSize.Large;
                                break;
                            case BoardSize.Enormous:
                                currentSize = BoardSize.Huge;
                                break;
                        }
                        break;
                }

                SetMenuEntryText();
            }
            else if (input.IsNewButtonPress(Buttons.RightShoulder, ControllingPlayer.Value) ||
                    input.IsNewButtonPress(Buttons.RightTrigger, ControllingPlayer.Value) ||
                    input.IsNewButtonPress(Buttons.DPadRight, ControllingPlayer.Value) ||
                    input.IsNewKeyPress(Keys.Right, ControllingPlayer.Value))
            {
                // The same forward steps as the Selected handlers, applied here directly rather
                // than by calling them.
                switch (SelectedEntry)
                {
                    case 0:
                        bluePlayer = (PlayerType)(++bluePlayer);
                        if (bluePlayer > PlayerType.Closed)
                            bluePlayer = PlayerType.Local;
                        break;
                    case 1:
                        redPlayer = (PlayerType)(++redPlayer);
                        if (redPlayer > PlayerType.Closed)
                          redPlayer = PlayerType.Local;
                        break;
                    case 2:
                        greenPlayer = (PlayerType)(++greenPlayer);
                        if (greenPlayer > PlayerType.Closed)
                          greenPlayer = PlayerType.Local;
                        break;
                    case 3:
                        yellowPlayer = (PlayerType)(++yellowPlayer);
                        if (yellowPlayer > PlayerType.Closed)
                          yellowPlayer = PlayerType.Local;
                        break;
                    case 4:
                        switch (currentSize)
                        {
                            case BoardSize.Tiny:
                                currentSize = BoardSize.Medium;
                                break;
                            case BoardSize.Medium:
                                currentSize = BoardSize.Large;
                                break;
                            case BoardSize.Large:
                                currentSize = BoardSize.Huge;
                                break;
                            case BoardSize.Huge:
                                currentSize = BoardSize.Enormous;
                                break;
                            case BoardSize.Enormous:
                                currentSize = BoardSize.Tiny;
                                break;
                        }
                        break;
                }

                SetMenuEntryText();
            }
            else if (input.IsNewKeyPress(Keys.Back, ControllingPlayer.Value) ||
                     input.IsNewButtonPress(Buttons.B, ControllingPlayer.Value) ||
                     input.IsNewButtonPress(Buttons.Back, ControllingPlayer.Value))
            {
                // Backspace, B or the Back button leave the screen right away; base.HandleInput
                // still runs afterwards for this frame.
                ExitScreen();
            }

            base.HandleInput(_gameTime, input);
        }

      #endregion

        /// <summary>
        /// Records the accepting controller for the team named by retrievingIndexFor, then opens
        /// the next prompt or loads the game. Example: Blue, Green and Yellow Local. Blue took the
        /// Start controller, Green is set from the first box, and a Yellow box then opens.
        /// Accepting that box sets Yellow, and the check below passes and loads the game.
        /// </summary>
        void ConfirmMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Only this latest assignment is shown in the next prompt, whereas the first prompt
            // names the team bound to the Start controller.
            String notice = "";
            switch (retrievingIndexFor)
            {
                case PlayerColor.Red:
                    redIndex = e.PlayerIndex;
                    notice = "Red has controller " + e.PlayerIndex.ToString() +  ".\n";
                    break;
                case PlayerColor.Green:
                    greenIndex = e.PlayerIndex;
                    notice = "Green has controller " + e.PlayerIndex.ToString() +  ".\n";
                    break;
                case PlayerColor.Yellow:
                    yellowIndex = e.PlayerIndex;
                    notice = "Yellow has controller " + e.PlayerIndex.ToString() +  ".\n";
                    break;
            }

            // Request the next index
            if (needRed && !redIndex.HasValue)
            {
                retrievingIndexFor = PlayerColor.Red;
                MessageBoxScreen confirmHandshakeMessageBox = new MessageBoxScreen(notice + "Please hit 'A' on the the red player's controller:");

                confirmHandshakeMessageBox.Accepted += ConfirmMessageBoxAccepted;
                confirmHandshakeMessageBox.Cancelled += ConfirmMessageBoxRejected;

                ScreenManager.AddScreen(confirmHandshakeMessageBox, null);
            }
            else if (needGreen && !greenIndex.HasValue)
            {
                retrievingIndexFor = PlayerColor.Green;
                MessageBoxScreen confirmHandshakeMessageBox = new MessageBoxScreen(notice + "Please hit 'A' on the the green player's controller:");

                confirmHandshakeMessageBox.Accepted += ConfirmMessageBoxAccepted;
                confirmHandshakeMessageBox.Cancelled += ConfirmMessageBoxRejected;

                ScreenManager.AddScreen(confirmHandshakeMessageBox, null);
            }
            else if (needYellow && !yellowIndex.HasValue)
            {
                retrievingIndexFor = PlayerColor.Yellow;
                MessageBoxScreen confirmHandshakeMessageBox = new MessageBoxScreen(notice + "Please hit 'A' on the the yellow player's controller:");

                confirmHandshakeMessageBox.Accepted += ConfirmMessageBoxAccepted;
                confirmHandshakeMessageBox.Cancelled += ConfirmMessageBoxRejected;

                ScreenManager.AddScreen(confirmHandshakeMessageBox, null);
            }
            
            // Each team passes if it is not Local or already has a controller. If a prompt was
            // just opened above, its team still fails this test, so loading waits for that box to
            // be accepted.
            if ((needBlue && blueIndex.HasValue || !needBlue)
                && (needRed && redIndex.HasValue || !needRed)
                && (needGreen && greenIndex.HasValue || !needGreen)
                && (needYellow && yellowIndex.HasValue || !needYellow))
            {
                // Each team gets its own paired index here, whereas the single-local path passes
                // ControllingPlayer or null.
                LoadingScreen.Load(ScreenManager, true, ControllingPlayer,
                                  new GameplayScreen(null, 
                                                    bluePlayer == PlayerType.AI, 
                                                    blueIndex,
                                                    redPlayer == PlayerType.AI,
                                                   redIndex,
                                                    greenPlayer == PlayerType.AI,
                                                   greenIndex,
                                                    yellowPlayer == PlayerType.AI,
                                                   yellowIndex,
                                                    currentSize));
            }
        }

        /// <summary>
        /// Cancelling any pairing prompt abandons the whole pairing. Clearing every index makes the
        /// next Start press bind the Start controller again and prompt for the other teams from the
        /// beginning, rather than skip teams paired earlier.
        /// </summary>
        void ConfirmMessageBoxRejected(object sender, PlayerIndexEventArgs e)
        {
            blueIndex = redIndex = greenIndex = yellowIndex = null; // Exit out of this call
        }
    }
}
