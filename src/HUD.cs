/*
 * Tracks and draws the in-game HUD: shield and weapon bars, a timer bar, the score, the gemerald
 * count and, while the game is paused, a menu for splitting ship power among shields, weapons and
 * engines. Initialize fetches the player ship, game and input services, and Load must follow it
 * because Load measures the ship's score. On the first paused Update the ship's power grid and
 * allocations are snapshotted into private copies, which the arrow keys then adjust. On the first
 * running Update afterwards the copies are written back to the ship and the snapshot flag is
 * cleared. Draw is called separately with a SpriteBatch and uses the positions and scales that
 * Update computed.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using StarSwipeLibrary;
using Microsoft.Xna.Framework.Input;

namespace StarSwipe
{
    public class HUD : GameComponent
    {
        /// <summary>
        /// Source regions of whiteTexture at x 250; Update rewrites the shield and weapon heights
        /// every running frame, while the 20x20 timer region is stretched only through timerScale.
        /// </summary>
        Rectangle shieldSource = new Rectangle(250, 0, 20, 300);
        Rectangle timerSource = new Rectangle(250, 0, 20, 20);
        Rectangle weaponSource = new Rectangle(250, 0, 20, 300);

        /// <summary>
        /// Update overwrites the Y values of the shield and weapon locations so that each bar's
        /// bottom edge stays at y 500.
        /// </summary>
        Vector2 shieldLocation = new Vector2(10, 300);
        Vector2 timerLocation = new Vector2(640, 15);
        /// <summary>
        /// The origin sits at the centre of the 20x20 timer source, so scaling stretches the bar
        /// equally to both sides of (640, 15); at scale X 35 it is 700 pixels wide.
        /// </summary>
        Vector2 timerOrigin = new Vector2(10, 10);
        Vector2 timerScale = new Vector2(35, 1);
        Vector2 weaponLocation = new Vector2(40, 300);

        SpriteFont font;
        Vector2 gemeraldsCollectedLocation;
        Vector2 scoreLocation;

        Texture2D whiteTexture;
        Texture2D pauseMenuTexture;
        Texture2D pauseMenuHighlights;

        /// <summary>
        /// The 500x475 pause panel is drawn with origin (250, 237), near its centre, so it is
        /// centred on (640, 360).
        /// </summary>
        Rectangle pauseMenuRectangle = new Rectangle(0, 0, 500, 475);
        Vector2 pauseMenuLocation = new Vector2(640, 360);
        Vector2 pauseMenuOrigin = new Vector2(250, 237);

        /// <summary>
        /// Each highlight is a 120x40 region of pauseMenuHighlights, drawn with a zero origin at
        /// the matching location below.
        /// </summary>
        Rectangle pauseMenuEngineHighlightRectangle = new Rectangle(340, 400, 120, 40);
        Rectangle pauseMenuShieldHighlightRectangle = new Rectangle(30, 400, 120, 40);
        Rectangle pauseMenuWeaponHighlightRectangle = new Rectangle(185, 400, 120, 40);

        Vector2 pauseMenuEngineHighlightLocation = new Vector2(730, 523);
        Vector2 pauseMenuShieldHighlightLocation = new Vector2(420, 523);
        Vector2 pauseMenuWeaponHighlightLocation = new Vector2(575, 523);

        Vector2 pauseMenuEngineOrigin = new Vector2(0, 0);
        Vector2 pauseMenuShieldOrigin = new Vector2(0, 0);
        Vector2 pauseMenuWeaponOrigin = new Vector2(0, 0);

        /// <summary>
        /// Never reset, so the selection carries over from one pause to the next; it starts on
        /// Shields.
        /// </summary>
        PauseMenuAllocationSelection pauseMenuSelection = PauseMenuAllocationSelection.Shields;

        /// <summary>
        /// A 20x20 region with origin (10, 10) at its centre; at scale (2, 14) an allocation bar is
        /// 40 pixels wide and 280 pixels tall.
        /// </summary>
        Rectangle allocationSourceRectangle = new Rectangle(500, 0, 20, 20);

        Vector2 allocationOrigin = new Vector2(10, 10);

        Vector2 shieldAllocationLocation = new Vector2(475, 505);
        Vector2 weaponAllocationLocation = new Vector2(635, 505);
        Vector2 engineAllocationLocation = new Vector2(780, 505);

        Vector2 shieldTextLocation;
        Vector2 weaponTextLocation;
        Vector2 engineTextLocation;

        /// <summary>
        /// Half the scaled bar height. Drawing at the location minus this offset puts the bar's
        /// bottom edge on the location's Y. For example, scale Y 14 gives offset 140, so the shield
        /// bar spans y 225 to 505.
        /// </summary>
        Vector2 shieldAllocOffset;
        Vector2 weaponAllocOffset;
        Vector2 engineAllocOffset;

        /// <summary>
        /// Set on the first paused Update and cleared on the first running Update. While it is set,
        /// the three allocation fields below are the HUD's working copies and not the ship's
        /// values.
        /// </summary>
        bool havePowerGridSnapshot;
        float powerGrid;

        private float weaponAllocation;
        private float shieldAllocation;
        private float engineAllocation;

        InputHandler input;

        /// <summary>
        /// Power units moved per second while Up or Down is held.
        /// </summary>
        float allocationDelta = 10;
        Vector2 shieldAllocationScale = new Vector2(2, 14);
        Vector2 weaponAllocationScale = new Vector2(2, 14);
        Vector2 engineAllocationScale = new Vector2(2, 14);

        IPlayerShip playerShip;
        IGame game;

        /// <summary>
        /// The offsets are computed up front so they match the initial scale of 14 before any
        /// paused Update has run.
        /// </summary>
        public HUD(Game game)
            : base(game)
        {
            shieldAllocOffset = new Vector2(0, allocationSourceRectangle.Height * shieldAllocationScale.Y / 2);
            weaponAllocOffset = new Vector2(0, allocationSourceRectangle.Height * weaponAllocationScale.Y / 2);
            engineAllocOffset = new Vector2(0, allocationSourceRectangle.Height * engineAllocationScale.Y / 2);
        }

        public override void Initialize()
        {
            // The services must already be registered. The input service is cast to the concrete
            // InputHandler, so a different IInputHandler implementation would throw here.
            playerShip = (IPlayerShip)Game.Services.GetService(typeof(IPlayerShip));
            game = (IGame)Game.Services.GetService(typeof(IGame));
            input = (InputHandler)Game.Services.GetService(typeof(IInputHandler));
            base.Initialize();
        }

        /// <summary>
        /// Must run after Initialize because it reads playerShip.Score. The gemerald position is
        /// measured from "0" only as a start, since Update recomputes both X positions on every
        /// running frame. The text anchors put the allocation numbers' vertical centre at y 518.
        /// </summary>
        public void Load(Texture2D tex, Texture2D highlightTex, SpriteFont f, Texture2D pause)
        {
            whiteTexture = tex;
            pauseMenuTexture = pause;
            pauseMenuHighlights = highlightTex;
            font = f;
            gemeraldsCollectedLocation = new Vector2(1280 - font.MeasureString("0").X, 5 + GlobalDefs.fontHeight);
            scoreLocation = new Vector2(1280 - font.MeasureString(playerShip.Score.ToString()).X, 2);
            engineTextLocation = new Vector2(780, 518 - GlobalDefs.fontHeight / 2);
            shieldTextLocation = new Vector2(475, 518 - GlobalDefs.fontHeight / 2);
            weaponTextLocation = new Vector2(635, 518 - GlobalDefs.fontHeight / 2);
        }

        public override void Update(GameTime gameTime)
        {
            // Nothing is updated outside the Game run type, so the snapshot flag stays as it was.
            if (game.CurrentRunType == RunTypes.Game)
            {

                // Paused branch: edits the working copies only, and the ship is not touched until
                // play resumes.
                if (!game.Running)
                {
                    // The snapshot is taken once per pause, so edits made over later frames are
                    // not overwritten by the ship's values.
                    if (!havePowerGridSnapshot)
                    {
                        powerGrid = playerShip.PowerGrid;
                        shieldAllocation = playerShip.ShieldPowerAllocation;
                        weaponAllocation = playerShip.WeaponPowerAllocation;
                        engineAllocation = playerShip.EnginePowerAllocation;
                        havePowerGridSnapshot = true;
                    }
                    float maxAlloc;
                    

                    //input code
                    if (input.WasKeyPressed(Keys.Left))
                    {
                        // Only one of Left, Right, Up or Down acts per frame, checked in that
                        // order. Left cycles the selection Shields to Engines to Weapons and back
                        // to Shields; Right cycles the other way.
                        switch (pauseMenuSelection)
                        {
                            case PauseMenuAllocationSelection.Shields:
                                pauseMenuSelection = PauseMenuAllocationSelection.Engines;
                                break;
                            case PauseMenuAllocationSelection.Engines:
                                pauseMenuSelection = PauseMenuAllocationSelection.Weapons;
                                break;
                            case PauseMenuAllocationSelection.Weapons:
                                pauseMenuSelection = PauseMenuAllocationSelection.Shields;
                                break;
                        }
                    }
                    else if (input.WasKeyPressed(Keys.Right))
                    {
                        switch (pauseMenuSelection)
                        {
                            case PauseMenuAllocationSelection.Shields:
                                pauseMenuSelection = PauseMenuAllocationSelection.Weapons;
                                break;
                            case PauseMenuAllocationSelection.Engines:
                                pauseMenuSelection = PauseMenuAllocationSelection.Shields;
                                break;
                            case PauseMenuAllocationSelection.Weapons:
                                pauseMenuSelection = PauseMenuAllocationSelection.Engines;
                                break;
                        }
                    }
                    else if (input.KeyboardState.IsKeyDown(Keys.Up))
                    {
                        // While Up is held, the selected allocation grows by delta times seconds.
                        // Half of that comes from each of the other two when both are at least 1,
                        // and all of it comes from whichever one is still at least 1. If both are
                        // below 1, nothing moves. At 60 fps, shields gain about 0.167 and engines
                        // and weapons lose about 0.083 each.
                        switch (pauseMenuSelection)
                        {
                            case PauseMenuAllocationSelection.Shields:
                                if (engineAllocation >= 1 && weaponAllocation >= 1)
                                {
                                    shieldAllocation += allocationDelta * (float)(gameTime.ElapsedGameTime.TotalSeconds);
                                    engineAllocation -= allocationDelta * 0.5f * (float)(gameTime.ElapsedGameTime.TotalSeconds);
                                    weaponAllocation -= allocationDelta * 0.5f * (float)(gameTime.ElapsedGameTime.TotalSeconds);

                                }
                                else if (engineAllocation < 1 && weaponAllocation >= 1)
                                {
                                    shieldAllocation += allocationDelta * (float)(gameTime.ElapsedGameTime.TotalSeconds);
                                    weaponAllocation -= allocationDelta * (float)(gameTime.ElapsedGameTime.TotalSeconds);
                                }
                                else if (engineAllocation >= 1 && weaponAllocation < 1)
                                {
                                    shieldAllocation += allocationDelta * (float)(gameTime.ElapsedGameTime.TotalSeconds);
                                    engineAllocation -= allocationDelta * (float)(gameTime.ElapsedGameTime.TotalSeconds);
                                }
                                break;
                            // The weapons case follows the same rule as shields, with shields and
                            // engines as the donors.
                            case PauseMenuAllocationSelection.Weapons:
                                if (engineAllocation >= 1 && shieldAllocation >= 1)
                                {
                                    shieldAllocation -= allocationDelta * 0.5f * (float)(gameTime.ElapsedGameTime.TotalSeconds);
                                    engineAllocation -= allocationDelta * 0.5f * (float)(gameTime.ElapsedGameTime.TotalSeconds);
                                    weaponAllocation += allocationDelta * (float)(gameTime.ElapsedGameTime.TotalSeconds);
                                }
                                else if (engineAllocation < 1 && shieldAllocation >= 1)
                                {
                                    shieldAllocation -= allocationDelta * (float)(gameTime.ElapsedGameTime.TotalSeconds);
                                    weaponAllocation += allocationDelta * (float)(gameTime.ElapsedGameTime.TotalSeconds);
                                }
                                else if (engineAllocation >= 1 && shieldAllocation < 1)
                                {
                                    engineAllocation -= allocationDelta * (float)(gameTime.ElapsedGameTime.TotalSeconds);
                                    weaponAllocation += allocationDelta * (float)(gameTime.ElapsedGameTime.TotalSeconds);
                                }
                                break;
                            // The engines case follows the same rule, with shields and weapons as
                            // the donors.
                            case PauseMenuAllocationSelection.Engines:
                                if (shieldAllocation >= 1 && weaponAllocation >= 1)
                                {
                                    shieldAllocation -= allocationDelta * 0.5f * (float)(gameTime.ElapsedGameTime.TotalSeconds);
                                    engineAllocation += allocationDelta * (float)(gameTime.ElapsedGameTime.TotalSeconds);
                                    weaponAllocation -= allocationDelta * 0.5f * (float)(gameTime.ElapsedGameTime.TotalSeconds);
                                }
                                else if (shieldAllocation < 1 && weaponAllocation >= 1)
                                {
                                    engineAllocation += allocationDelta * (float)(gameTime.ElapsedGameTime.TotalSeconds);
                                    weaponAllocation -= allocationDelta * (float)(gameTime.ElapsedGameTime.TotalSeconds);
                                }
                                else if (shieldAllocation >= 1 && weaponAllocation < 1)
                                {
                                    shieldAllocation -= allocationDelta * (float)(gameTime.ElapsedGameTime.TotalSeconds);
                                    engineAllocation += allocationDelta * (float)(gameTime.ElapsedGameTime.TotalSeconds);
                                }
                                break;
                        }
                    }
                    else if (input.KeyboardState.IsKeyDown(Keys.Down))
                    {
                        // While Down is held, the selected allocation shrinks only while it is
                        // above 1, and half of the loss goes to each of the other two without
                        // checking their levels.
                        switch (pauseMenuSelection)
                        {
                            case PauseMenuAllocationSelection.Shields:
                                if (shieldAllocation > 1)
                                {

                                    shieldAllocation -= allocationDelta * (float)(gameTime.ElapsedGameTime.TotalSeconds);
                                    engineAllocation += allocationDelta * 0.5f * (float)(gameTime.ElapsedGameTime.TotalSeconds);
                                    weaponAllocation += allocationDelta * 0.5f * (float)(gameTime.ElapsedGameTime.TotalSeconds);
                                }
                                break;
                            case PauseMenuAllocationSelection.Weapons:
                                if (weaponAllocation > 1)
                                {
                                    shieldAllocation += allocationDelta * 0.5f * (float)(gameTime.ElapsedGameTime.TotalSeconds);
                                    engineAllocation += allocationDelta * 0.5f * (float)(gameTime.ElapsedGameTime.TotalSeconds);
                                    weaponAllocation -= allocationDelta * (float)(gameTime.ElapsedGameTime.TotalSeconds);
                                }
                                break;
                            case PauseMenuAllocationSelection.Engines:
                                if (engineAllocation > 1)
                                {
                                    shieldAllocation += allocationDelta * 0.5f * (float)(gameTime.ElapsedGameTime.TotalSeconds);
                                    engineAllocation -= allocationDelta * (float)(gameTime.ElapsedGameTime.TotalSeconds);
                                    weaponAllocation += allocationDelta * 0.5f * (float)(gameTime.ElapsedGameTime.TotalSeconds);
                                }
                                break;
                        }
                    }


                    //clamp 1 to powerGrid - 2
                    shieldAllocation = MathHelper.Clamp(shieldAllocation, 1, powerGrid - 2);
                    // Each value is clamped on its own to the range 1 to powerGrid − 2, which
                    // leaves at least 1 for each of the other two; for example, grid 12 gives a
                    // range of 1 to 10.
                    engineAllocation = MathHelper.Clamp(engineAllocation, 1, powerGrid - 2);
                    weaponAllocation = MathHelper.Clamp(weaponAllocation, 1, powerGrid - 2);

                    //make sure nums add to powergrid
                    if (shieldAllocation + weaponAllocation + engineAllocation - powerGrid > 0.001)
                    {
                        
                        // After clamping, a sum more than 0.001 away from powerGrid is corrected
                        // by adding the difference to engines alone, and engines are not clamped
                        // again. For example, with grid 12, shields 10, weapons 1.05 and engines
                        // 1.05, the sum is 12.1 and engines become 0.95.
                        engineAllocation += powerGrid - (shieldAllocation + weaponAllocation + engineAllocation);
                    }
                    else
                        if (shieldAllocation + weaponAllocation + engineAllocation - powerGrid < -0.001)
                        {
                            // Same correction for a shortfall; adding powerGrid minus the sum
                            // raises engines by the missing amount.
                            engineAllocation += powerGrid - (shieldAllocation + weaponAllocation + engineAllocation);
                        }
                    //size the bars multiply by 14,  
                    maxAlloc = MathHelper.Max(MathHelper.Max(shieldAllocation, weaponAllocation), engineAllocation);
                    // The largest allocation is drawn at full scale 14 (280 pixels) and the others
                    // are drawn in proportion. For example, shields 6, weapons 4 and engines 2
                    // give scales 14, 9.33 and 4.67.
                    engineAllocationScale.Y = 14 * (engineAllocation / maxAlloc);
                    shieldAllocationScale.Y = 14 * (shieldAllocation / maxAlloc);
                    weaponAllocationScale.Y = 14 * (weaponAllocation / maxAlloc);

                    // Offsets follow the new scales so each bar stays anchored at its bottom edge.
                    shieldAllocOffset.Y = allocationSourceRectangle.Height * shieldAllocationScale.Y / 2;
                    weaponAllocOffset.Y = allocationSourceRectangle.Height * weaponAllocationScale.Y / 2;
                    engineAllocOffset.Y = allocationSourceRectangle.Height * engineAllocationScale.Y / 2;
                }
                else
                {
                    //// Update the position and scale of the shield strength bar
                    shieldSource.Height = (int)(playerShip.ShieldStrength * 300);
                    // Height and Y both come from ShieldStrength × 300, so the bar grows upward
                    // from y 500. For example, strength 0.4 gives height 120 at Y 380.
                    shieldLocation.Y = (int)(500 - playerShip.ShieldStrength * 300);
                    // Update the position and scale of the weapons bar
                    weaponSource.Height = (int)(playerShip.WeaponFloat * 300);
                    // Same bottom-anchored sizing for the weapon bar, from WeaponFloat.
                    weaponLocation.Y = (int)(500 - playerShip.WeaponFloat * 300);
                    // Updates the time's bar length
                    timerScale.X = 35 * playerShip.TimerFloat;
                    // update score and gemeralds so if they have recently been incremented
                    // they update
                    gemeraldsCollectedLocation.X = (1280 - font.MeasureString("Gemeralds: " + playerShip.GemeraldsCollected.ToString()).X);
                    // The score and gemerald texts are right-aligned to x 1280 by subtracting
                    // their measured widths, recomputed each frame as the values change.
                    scoreLocation.X = (1280 -
                        font.MeasureString(playerShip.Score.ToString()).X);


#region Power Allocation Code for the menu change
                    // Runs on the first running frame after a pause. It passes the edited
                    // allocations and the ship's current boosts back unchanged. The flag is then
                    // cleared so the next pause takes a fresh snapshot.
                    if (havePowerGridSnapshot)
                    {
                        playerShip.UpdateEnginePowerAllocation(engineAllocation,playerShip.EnginePowerBoost);
                        playerShip.UpdateShieldPowerAllocation(shieldAllocation,playerShip.ShieldPowerBoost);
                        playerShip.UpdateWeaponPowerAllocation(weaponAllocation,playerShip.WeaponPowerBoost);
                    }
                    havePowerGridSnapshot = false;
#endregion
                }
            }
            base.Update(gameTime);

        }

        /// <summary>
        /// Draws nothing outside the Game run type. The caller must supply a SpriteBatch that has
        /// already been begun.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            if (game.CurrentRunType == RunTypes.Game)
            {
                // The shield and weapon bars use a zero origin at the top-left position set in
                // Update, so their size comes only from the source heights.
                spriteBatch.Draw(whiteTexture, shieldLocation, shieldSource, Color.Teal, 0f,
                    Vector2.Zero, 1f, SpriteEffects.FlipVertically, 0f);

                spriteBatch.Draw(whiteTexture, weaponLocation, weaponSource, Color.Red, 0f,
                    Vector2.Zero, 1f, SpriteEffects.FlipVertically, 0f);

                // Drawn about the centre origin with the horizontal scale from TimerFloat, so the
                // bar shrinks toward x 640 from both sides.
                spriteBatch.Draw(whiteTexture, timerLocation, timerSource, Color.Gold, 0f,
                    timerOrigin, timerScale, SpriteEffects.None, 0f);

                spriteBatch.DrawString(font, playerShip.Score.ToString(), scoreLocation,
                    Color.White);
                spriteBatch.DrawString(font, "Gemeralds: " + playerShip.GemeraldsCollected.ToString(),
                    gemeraldsCollectedLocation, Color.White);

                // The pause panel is shown only while the game is stopped but not ended; an ended
                // game shows the result text instead.
                if (!game.Running && !game.Ended)
                {
                    spriteBatch.Draw(pauseMenuTexture, pauseMenuLocation, pauseMenuRectangle, Color.White,
                        0f, pauseMenuOrigin, 1, SpriteEffects.None, 0.01f);
                    #region Draw the correct highlight over the menu
                    // Exactly one highlight is drawn, over the box for the current selection.
                    switch (pauseMenuSelection)
                    {
                        case PauseMenuAllocationSelection.Shields:
                            spriteBatch.Draw(pauseMenuHighlights, pauseMenuShieldHighlightLocation, pauseMenuShieldHighlightRectangle, Color.White);
                            break;
                        case PauseMenuAllocationSelection.Engines:
                            spriteBatch.Draw(pauseMenuHighlights, pauseMenuEngineHighlightLocation, pauseMenuEngineHighlightRectangle, Color.White);
                            break;
                        case PauseMenuAllocationSelection.Weapons:
                            spriteBatch.Draw(pauseMenuHighlights, pauseMenuWeaponHighlightLocation, pauseMenuWeaponHighlightRectangle, Color.White);
                            break;
                    }
                    #endregion
                    #region Draw the resizing bars and the corresponding numbers
                    //Draw the Bars
                    spriteBatch.Draw(whiteTexture, shieldAllocationLocation - shieldAllocOffset, allocationSourceRectangle, Color.Teal, 0f,
                        allocationOrigin, shieldAllocationScale, SpriteEffects.None, 0f);

                    // Each bar is drawn at its location minus its offset, so bars of different
                    // scales share the same bottom edge.
                    spriteBatch.Draw(whiteTexture, weaponAllocationLocation - weaponAllocOffset, allocationSourceRectangle, Color.Red, 0f,
                        allocationOrigin, weaponAllocationScale, SpriteEffects.None, 0f);

                    spriteBatch.Draw(whiteTexture, engineAllocationLocation - engineAllocOffset, allocationSourceRectangle, Color.Gold, 0f,
                        allocationOrigin, engineAllocationScale, SpriteEffects.None, 0f);
                    //Draw the Numbers
                    spriteBatch.DrawString(font, Math.Round(engineAllocation, 0).ToString(), engineTextLocation - new Vector2(font.MeasureString(Math.Round(engineAllocation, 0).ToString()).X / 2, 0), Color.White);
                    // Values are rounded with Math.Round to zero decimals, which rounds halves to
                    // even (2.5 shows as 2). Each number is centred horizontally on its anchor by
                    // subtracting half its measured width.
                    spriteBatch.DrawString(font, Math.Round(weaponAllocation, 0).ToString(), weaponTextLocation - new Vector2(font.MeasureString(Math.Round(weaponAllocation, 0).ToString()).X / 2, 0), Color.White);
                    spriteBatch.DrawString(font, Math.Round(shieldAllocation, 0).ToString(), shieldTextLocation - new Vector2(font.MeasureString(Math.Round(shieldAllocation, 0).ToString()).X / 2, 0), Color.White);

                    #endregion
                }
                else if (game.Ended)
                {
                    // Both result lines are centred on x 640, with the second line one font height
                    // below y 350.
                    if (game.Failed)
                    {
                        spriteBatch.DrawString(font, "Failure. Mission Bonus and Gemeralds Lost", new Vector2(640 -
                            font.MeasureString("Failure. Mission Bonus and Gemeralds Lost").X / 2, 350), Color.White);
                        spriteBatch.DrawString(font, "Press Q to continue...", new Vector2(640 -
                            font.MeasureString("Press Q to continue...").X / 2, 350 + GlobalDefs.fontHeight), Color.White);
                    }
                    else
                    {
                        // The reward shown is the mission value plus 10 per gemerald collected.
                        // GemeraldPrice must hold a long, or the casts throw.
                        spriteBatch.DrawString(font, "Success! You Earned " + 
                            ((long)game.DataDictionary[TData.GemeraldPrice] + playerShip.GemeraldsCollected * 10), new Vector2(640 -
                            font.MeasureString("Success! You Earned " +
                            ((long)game.DataDictionary[TData.GemeraldPrice] + playerShip.GemeraldsCollected * 10)).X / 2, 350), Color.White);
                        // The continue prompt appears in the same place as on failure, so only the
                        // first line differs.
                        spriteBatch.DrawString(font, "Press Q to continue...", new Vector2(640 -
                            font.MeasureString("Press Q to continue...").X / 2, 350 + GlobalDefs.fontHeight), Color.White);
                    }
                }
            }

        }
    }
}
