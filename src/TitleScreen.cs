/*
 * Runs the title menu as a small flag-driven state machine that handles one key press per frame.
 * Update reads the InputHandler and moves a single highlight through New, Continue, Instructions,
 * Credits and Exit. It also opens full-screen instruction or credit pages or a difficulty panel,
 * and Draw renders whatever state the flags describe. Load must run before Update or Draw, because
 * it supplies the textures, font, input and game. A caller learns the outcome from selectionMade
 * together with the public highlight flags, and calls Reset to return to New.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using StarSwipeLibrary;
using Microsoft.Xna.Framework.Input;

namespace StarSwipe
{
    /*
        this is our title screen, this handles selections, drawing what needs to be drawn
        and the inputs that allow them to get done.
    */
    public class TitleScreen
    {
        //input handler
        InputHandler input;
        //title screen
        Texture2D titleScreenTexture;
        //texture with the highlights of each word
        Texture2D titleScreenHighlight;
        //the texture for the instructions
        Texture2D instructionsTexture;
        //the texture for the credits
        Texture2D creditsTexture;
        //the texture for the difficulty selection
        Texture2D selectDifficultyTexture;
        /// <summary>
        /// Plain texture; Draw stretches a small patch of it into the bar behind the selected
        /// difficulty.
        /// </summary>
        Texture2D whiteTexture;
        //the bounding rectangles for each word that we can see the highlight
        Rectangle highlightNew, highlightContinue, highlightInstructions, highlightCredits, highlightExit,
            highlightRectangleSource, highlightRectangeDestination;
        //the bounding rectangles for the titles and difficulty
        Rectangle titleScreenRectangle;
        //the origin and locations for the bounding rectangles
        Vector2 titleScreenOrigin, titleScreenHighlightOrigin, titleScreenLocation,
        highlightNewLocation, hightlightContinueLocation, highlightIntructionsLocation, highlightCreditsLocation,
            highlightExitLocation, selectDifficultyLocation;

        //bools for highlighting, continue doesnt work on this release, though the option is there to make the game
        //not overwrite the highscore to allow for a consumable score
        public bool continueHighlighted, newHighlighted, instructionsHighlighted, creditsHighlighted, exitHighlighted, selectionMade;
        //different showing states for the screen
        bool showCredits, showInstructions, showDifficulty;
        //different difficulty settings
        bool easySelected, mediumSelected, hardSelected;
        //our font
        SpriteFont font;
        //our game object
        IGame game;

        //init and load our stuff. xnb was originally a template for this project so i use some of its naming conventions
        //also, there wasnt time for load screens.
        public void Load(Texture2D title, Texture2D highlight, Texture2D instructions, Texture2D credits, Texture2D difficulty,
             Texture2D white, InputHandler input, IGame g, SpriteFont f)
        {
            titleScreenTexture = title;
            titleScreenHighlight = highlight;
            instructionsTexture = instructions;
            creditsTexture = credits;
            whiteTexture = white;
            // A 20 by 20 patch of whiteTexture that Draw stretches over
            // highlightRectangeDestination to form the difficulty highlight bar.
            highlightRectangleSource = new Rectangle(750, 0, 20, 20);
            selectDifficultyTexture = difficulty;
            // Centres the panel on a 1280 by 720 screen; for example, a 400 by 300 texture lands
            // at 440, 210. The integer division drops half pixels.
            selectDifficultyLocation = new Vector2(640 - selectDifficultyTexture.Width / 2, 360 - selectDifficultyTexture.Height / 2);
            font = f;
            // The title, instructions and credits images are each drawn stretched into this
            // full-screen rectangle.
            titleScreenRectangle = new Rectangle(0, 0, 1280, 720);
            titleScreenLocation = Vector2.Zero;
            // Each highlight rectangle is a source region of the highlight texture and is drawn at
            // its own top-left corner. The highlight image therefore lines up with the title image
            // and only the chosen word lights up. A rectangle and its location vector must be
            // changed together.
            highlightNew = new Rectangle(470, 360, 400, 70);
            highlightNewLocation = new Vector2(470, 360);
            highlightContinue = new Rectangle(491, 443, 400, 60);
            hightlightContinueLocation = new Vector2(491, 443);
            highlightExit = new Rectangle(565, 615, 200, 70);
            highlightExitLocation = new Vector2(565, 615);
            highlightInstructions = new Rectangle(480, 505, 310, 50);
            highlightIntructionsLocation = new Vector2(480, 505);
            highlightCredits = new Rectangle(540, 560, 200, 50);
            highlightCreditsLocation = new Vector2(540, 560);
            // Reset only sets flags, so calling it before input and game are stored is harmless;
            // it starts the menu on New.
            Reset();
            this.input = input;
            game = g;
        }

        //constructor
        public TitleScreen()
        {

        }

        //wanted to add a continue but invalidated the high score and you cant just wipe that information
        public void Reset()
        {
            // Returns to the main menu with New highlighted and every page closed. The easy,
            // medium and hard flags are left alone because opening the difficulty panel sets them
            // again.
            newHighlighted = true;
            continueHighlighted = false;
            exitHighlighted = false;
            instructionsHighlighted = false;
            creditsHighlighted = false;
            selectionMade = false;
            showCredits = false;
            showInstructions = false;
            showDifficulty = false;
        }

        /*
            our update, here we check for inputs and change what is highlighted accordingly.
         */
        public void Update(GameTime gameTime)
        {
           
            // The else-if chain handles at most one key per frame, and Enter takes priority over
            // the arrows and over the F, S and M keys.
            if (input.WasKeyPressed(Keys.Enter) == true)
            {
                // These are checked before the page flags, so pressing Enter on a highlighted
                // Credits or Instructions entry opens its page.
                if (creditsHighlighted == true)
                {
                    // Clearing the highlight matters: if it stayed set, the next Enter would land
                    // in this branch again instead of closing the page through Reset.
                    creditsHighlighted = false;
                    showCredits = true;
                }
                else if (instructionsHighlighted == true)
                {
                    instructionsHighlighted = false;
                    showInstructions = true;
                }
                else if (showDifficulty == true)
                {
                    // Exactly one of the three flags is set while the panel is open, because
                    // opening it selects Medium and each arrow press moves a single flag.
                    if (easySelected == true)
                    {
                        game.DataDictionary[TData.Difficulty] = Difficulty.Easy;
                    }
                    else if (mediumSelected == true)
                    {
                        game.DataDictionary[TData.Difficulty] = Difficulty.Medium;
                    }
                    else if (hardSelected == true)
                    {
                        game.DataDictionary[TData.Difficulty] = Difficulty.Hard;
                    }
                    // Closing the panel and raising selectionMade ends the menu. newHighlighted
                    // stays true, so a caller can tell that the choice came through New.
                    showDifficulty = false; 
                    selectionMade = true;
                }
                else if (showCredits == false && showInstructions == false && showDifficulty == false)
                {
                    // Only reached on the plain menu. New opens the difficulty panel instead of
                    // finishing at once. Continue and Exit finish immediately, and their still-set
                    // highlight flag tells the caller which one was chosen.
                    if (newHighlighted == true)
                    {
                        showDifficulty = true;
                        // The bar starts 5 pixels left of the labels, which Draw places at X + 25,
                        // and is 10 pixels wider than the measured word, so it frames the text.
                        // Its height is GlobalDefs.fontHeight, and the Y offsets 50, 100 and 150
                        // match Easy, Medium and Hard.
                        highlightRectangeDestination = new Rectangle((int)selectDifficultyLocation.X + 20, (int)selectDifficultyLocation.Y + 100, (int)font.MeasureString("Medium").X + 10, (int)GlobalDefs.fontHeight);
                        easySelected = false;
                        mediumSelected = true;
                        hardSelected = false;
                    }
                    else
                    {
                        selectionMade = true;
                    }
                }
                else if (showCredits == true || showInstructions == true)
                {
                    // Any Enter while a page is shown returns to the menu with New highlighted,
                    // not the entry that opened the page.
                    Reset();
                }
            }
            else if (input.WasKeyPressed(Keys.Down) == true)
            {
                // Inside the panel, Down cycles Easy to Medium to Hard and back to Easy, moving
                // the bar with each choice.
                if (showDifficulty == true)
                {
                    if (easySelected == true)
                    {
                        easySelected = false;
                        mediumSelected = true;
                        hardSelected = false;
                        highlightRectangeDestination = new Rectangle((int)selectDifficultyLocation.X + 20, (int)selectDifficultyLocation.Y + 100, (int)font.MeasureString("Medium").X + 10, (int)GlobalDefs.fontHeight);
                    }
                    else if (mediumSelected == true)
                    {
                        easySelected = false;
                        mediumSelected = false;
                        hardSelected = true;
                        highlightRectangeDestination = new Rectangle((int)selectDifficultyLocation.X + 20, (int)selectDifficultyLocation.Y + 150, (int)font.MeasureString("hard").X + 10, (int)GlobalDefs.fontHeight);
                    }
                    else if (hardSelected == true)
                    {
                        easySelected = true;
                        mediumSelected = false;
                        hardSelected = false;
                        highlightRectangeDestination = new Rectangle((int)selectDifficultyLocation.X + 20, (int)selectDifficultyLocation.Y + 50, (int)font.MeasureString("Easy").X + 10, (int)GlobalDefs.fontHeight);
                    }
                }
                else
                {
                    // The menu order is New, Continue, Instructions, Credits, Exit, wrapping back
                    // to New. While a page is open every highlight flag is false, so no branch
                    // matches and the arrows do nothing.
                    if (newHighlighted == true)
                    {
                        newHighlighted = false;
                        continueHighlighted = true;
                        instructionsHighlighted = false;
                        creditsHighlighted = false;
                        exitHighlighted = false;
                    }
                    else if (continueHighlighted == true)
                    {
                        newHighlighted = false;
                        continueHighlighted = false;
                        instructionsHighlighted = true;
                        creditsHighlighted = false;
                        exitHighlighted = false;
                    }
                    else if (instructionsHighlighted == true)
                    {
                        newHighlighted = false;
                        continueHighlighted = false;
                        instructionsHighlighted = false;
                        creditsHighlighted = true;
                        exitHighlighted = false;
                    }
                    else if (creditsHighlighted == true)
                    {
                        newHighlighted = false;
                        continueHighlighted = false;
                        instructionsHighlighted = false;
                        creditsHighlighted = false;
                        exitHighlighted = true;
                    }
                    else if (exitHighlighted == true)
                    {
                        newHighlighted = true;
                        continueHighlighted = false;
                        instructionsHighlighted = false;
                        creditsHighlighted = false;
                        exitHighlighted = false;
                    }
                }
            }
            else if (input.WasKeyPressed(Keys.Up) == true)
            {
                // Up walks the same cycles in reverse: in the panel Easy goes to Hard, Medium to
                // Easy and Hard to Medium.
                if (showDifficulty == true)
                {
                    if (easySelected == true)
                    {
                        easySelected = false;
                        mediumSelected = false;
                        hardSelected = true;
                        highlightRectangeDestination = new Rectangle((int)selectDifficultyLocation.X + 20, (int)selectDifficultyLocation.Y + 150, (int)font.MeasureString("hard").X + 10, (int)GlobalDefs.fontHeight);
                    }
                    else if (mediumSelected == true)
                    {
                        easySelected = true;
                        mediumSelected = false;
                        hardSelected = false;
                        highlightRectangeDestination = new Rectangle((int)selectDifficultyLocation.X + 20, (int)selectDifficultyLocation.Y + 50, (int)font.MeasureString("Easy").X + 10, (int)GlobalDefs.fontHeight);
                    }
                    else if (hardSelected == true)
                    {
                        easySelected = false;
                        mediumSelected = true;
                        hardSelected = false;
                        highlightRectangeDestination = new Rectangle((int)selectDifficultyLocation.X + 20, (int)selectDifficultyLocation.Y + 100, (int)font.MeasureString("Medium").X + 10, (int)GlobalDefs.fontHeight);
                    }
                }
                else
                {
                    // From New, Up wraps round to Exit.
                    if (newHighlighted == true)
                    {
                        newHighlighted = false;
                        continueHighlighted = false;
                        instructionsHighlighted = false;
                        creditsHighlighted = false;
                        exitHighlighted = true;
                    }
                    else if (continueHighlighted == true)
                    {
                        newHighlighted = true;
                        continueHighlighted = false;
                        instructionsHighlighted = false;
                        creditsHighlighted = false;
                        exitHighlighted = false;
                    }
                    else if (instructionsHighlighted == true)
                    {
                        newHighlighted = false;
                        continueHighlighted = true;
                        instructionsHighlighted = false;
                        creditsHighlighted = false;
                        exitHighlighted = false;
                    }
                    else if (creditsHighlighted == true)
                    {
                        newHighlighted = false;
                        continueHighlighted = false;
                        instructionsHighlighted = true;
                        creditsHighlighted = false;
                        exitHighlighted = false;
                    }
                    else if (exitHighlighted == true)
                    {
                        newHighlighted = false;
                        continueHighlighted = false;
                        instructionsHighlighted = false;
                        creditsHighlighted = true;
                        exitHighlighted = false;
                    }
                }
            }
            //stick these references here so they can be accessed anywhere
            else if (input.WasKeyPressed(Keys.F) == true)
            {
                // These shortcuts reach the game from the title screen, but they only fire on a
                // frame with no Enter or arrow press.
                game.ChangeFullscreen();
            }
            else if (input.WasKeyPressed(Keys.S) == true)
            {
                game.StopSounds();
            }
            else if (input.WasKeyPressed(Keys.M) == true)
            {
                game.StopMusic();
            }
        }

        /*
            drawing routines
         */
        public void Draw(SpriteBatch sb)
        {
            // An open page replaces the whole menu; instructions are checked first if both page
            // flags were set.
            if (showInstructions == true)
            {
                sb.Draw(instructionsTexture, titleScreenRectangle, Color.White);
            }
            else if (showCredits == true)
            {
                sb.Draw(creditsTexture, titleScreenRectangle, Color.White);
            }
            else
            {
                // The title is drawn first and the highlight patch on top of it. Update keeps at
                // most one highlight flag set, so at most one word lights up.
                sb.Draw(titleScreenTexture, titleScreenRectangle, Color.White);
                if (newHighlighted == true)
                {
                    sb.Draw(titleScreenHighlight, highlightNewLocation, highlightNew, Color.White);

                }
                if (exitHighlighted == true)
                {
                    sb.Draw(titleScreenHighlight, highlightExitLocation, highlightExit, Color.White);
                }
                if (continueHighlighted == true)
                {
                    sb.Draw(titleScreenHighlight, hightlightContinueLocation, highlightContinue, Color.White);
                }
                if (instructionsHighlighted == true)
                {
                    sb.Draw(titleScreenHighlight, highlightIntructionsLocation, highlightInstructions, Color.White);
                }
                if (creditsHighlighted == true)
                {
                    sb.Draw(titleScreenHighlight, highlightCreditsLocation, highlightCredits, Color.White);
                }
                // The panel is drawn last so it sits over the menu and its highlight.
                if (showDifficulty == true)
                {
                    sb.Draw(selectDifficultyTexture, selectDifficultyLocation, Color.White);
                    // The bar is drawn before the labels, so the selected word, drawn in black,
                    // shows on the white bar while the others stay white.
                    sb.Draw(whiteTexture, highlightRectangeDestination, highlightRectangleSource, Color.White);
                    // The heading is centred on x 640, ten pixels below the top of the panel.
                    sb.DrawString(font, "Difficulty", 
                        new Vector2(640 - font.MeasureString("Difficulty").X / 2, selectDifficultyLocation.Y + 10), Color.White);
                    // The label positions X + 25 and Y + 50, 100 and 150 must stay in step with
                    // the bar rectangles built in Update.
                    if (easySelected == true)
                    {
                        sb.DrawString(font, "Easy",
                        new Vector2(selectDifficultyLocation.X + 25, selectDifficultyLocation.Y + 50), Color.Black);
                    }
                    else
                    {
                        sb.DrawString(font, "Easy",
                        new Vector2(selectDifficultyLocation.X + 25, selectDifficultyLocation.Y + 50), Color.White);
                    }
                    if (mediumSelected == true)
                    {
                        sb.DrawString(font, "Medium",
                        new Vector2(selectDifficultyLocation.X + 25, selectDifficultyLocation.Y + 100), Color.Black);
                    }
                    else
                    {
                        sb.DrawString(font, "Medium",
                        new Vector2(selectDifficultyLocation.X + 25, selectDifficultyLocation.Y + 100), Color.White);
                    }
                    if (hardSelected == true)
                    {
                        sb.DrawString(font, "Hard",
                        new Vector2(selectDifficultyLocation.X + 25, selectDifficultyLocation.Y + 150), Color.Black);
                    }
                    else
                    {
                        sb.DrawString(font, "Hard",
                        new Vector2(selectDifficultyLocation.X + 25, selectDifficultyLocation.Y + 150), Color.White);
                    }
                }
            }
        }
    }
}
