/*
 * Drives the real game through GameDriver to check the planet screen: starting a new game from the
 * title, the planet main menu, the missions board and the three shop tabs. Each test builds its
 * own driver in a using block, so its game is disposed before the next test starts one. Docked and
 * InShop chain key presses to reach a starting menu, and Planet reads the screen's private fields
 * by reflection. Because Walk returns the field's own array reference, writing into an array read
 * this way changes the screen's data before the next key.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using StarSwipeLibrary;
using Xunit;

namespace StarSwipe.Tests
{
    public class PlanetScreenTests
    {
        static T Planet<T>(GameDriver d, string field)
        {
            // Walk takes the game's planetScreen field first and then the named field of that
            // object, searching base types before it falls back to a property.
            return d.Get<T>("planetScreen." + field);
        }

        /// <summary>
        /// New game on Medium: the planet screen's main menu.
        /// </summary>
        static GameDriver Docked()
        {
            GameDriver d = new GameDriver();
            // The first Enter opens the title screen's difficulty choice, where Medium is already
            // selected, and the second starts a game on it, which lands on the planet main menu.
            d.Press(Keys.Enter, Keys.Enter);
            return d;
        }

        /// <summary>
        /// Docked, in the shop, on the tab reached with the given presses of Right.
        /// </summary>
        static GameDriver InShop(int tab)
        {
            GameDriver d = Docked();
            // From MissionHub, Down selects ShopHub and Enter opens the shop; the tests below use
            // tab 0 for ships, 1 for weapons and 2 for upgrades.
            d.Press(Keys.Down, Keys.Enter);
            for (int i = 0; i < tab; i++)
            {
                d.Press(Keys.Right);
            }
            return d;
        }

        [Fact]
        public void NewGameChoosesDifficultyResetsAndDocksAtEarth()
        {
            using (GameDriver d = new GameDriver())
            {
                // Cash and GunCount are set before the game starts, so the checks after it show
                // that a new game puts them back to 0 and 1.
                d[TData.Cash] = 5000L;
                d[TData.GunCount] = 2;
                d.Press(Keys.Enter);
                Assert.True(d.Get<bool>("titleScreen.showDifficulty"));
                Assert.True(d.Get<bool>("titleScreen.mediumSelected"));
                // From Medium, two Downs land on Easy, and one Up from there lands on Hard.
                d.Press(Keys.Down, Keys.Down);
                Assert.True(d.Get<bool>("titleScreen.easySelected"));
                d.Press(Keys.Up);
                Assert.True(d.Get<bool>("titleScreen.hardSelected"));
                d.Press(Keys.Enter);

                Assert.Equal(Difficulty.Hard, d[TData.Difficulty]);
                Assert.Equal(0L, d[TData.Cash]);
                Assert.Equal(1, d[TData.GunCount]);
                Assert.Equal(true, d[TData.HasRobin]);
                Assert.Equal(10, d[TData.CargoCapacity]);
                Assert.Equal(MainGameStates.PlanetScreen, d.Get<MainGameStates>("mainGameState"));
                Assert.Equal((int)Planets.Earth, Planet<int>(d, "planetIndex"));
                Assert.Equal(MenuSection.MainMenu, Planet<MenuSection>(d, "currentMenuSection"));
                Assert.Equal(MainMenuSelections.MissionHub, Planet<MainMenuSelections>(d, "currentMenuSelection"));

                // The station turns on a circle of 648 around the lower left corner.
                Vector2 station = Planet<Vector2>(d, "stationPosition");
                // Ten frames give the station time to move. Assert.Equal with precision 1 rounds
                // the length to one decimal place, so small float drift still passes.
                d.Tick(10);
                Assert.Equal(648, Planet<Vector2>(d, "stationPosition").Length(), 1);
                Assert.NotEqual(station, Planet<Vector2>(d, "stationPosition"));
            }
        }

        [Fact]
        public void PlanetMenuOpensMissionsAndShopAndEscapeShowsTheTitle()
        {
            using (GameDriver d = Docked())
            {
                d.Press(Keys.Down);
                Assert.Equal(MainMenuSelections.ShopHub, Planet<MainMenuSelections>(d, "currentMenuSelection"));
                d.Press(Keys.Down);
                Assert.Equal(MainMenuSelections.MissionHub, Planet<MainMenuSelections>(d, "currentMenuSelection"));
                d.Press(Keys.Up, Keys.Enter);
                Assert.Equal(MenuSection.ShopMenu, Planet<MenuSection>(d, "currentMenuSection"));
                // Q leaves a section for the main menu with ShopHub still selected, so Up and
                // Enter then open the missions.
                d.Press(Keys.Q, Keys.Up, Keys.Enter);
                Assert.Equal(MenuSection.MisionMenu, Planet<MenuSection>(d, "currentMenuSection"));
                d.Press(Keys.Q);
                Assert.Equal(MenuSection.MainMenu, Planet<MenuSection>(d, "currentMenuSection"));

                d.Press(Keys.Escape);
                Assert.Equal(MainGameStates.TitleScreen, d.Get<MainGameStates>("mainGameState"));
                // The title screen's second entry returns to the planet screen without starting a
                // run, so the run type stays MainGame.
                d.Press(Keys.Down, Keys.Enter);
                Assert.Equal(MainGameStates.PlanetScreen, d.Get<MainGameStates>("mainGameState"));
                Assert.Equal(RunTypes.MainGame, d.Game.CurrentRunType);
            }
        }

        [Fact]
        public void MissionsBoardConfirmsAndStartsTheChosenMission()
        {
            using (GameDriver d = Docked())
            {
                d.Press(Keys.Enter);
                Planets[] planets = Planet<Planets[]>(d, "destinationPlanets");
                // The board holds five different destinations, and Earth, where a new game docks,
                // is never one of them.
                Assert.Equal(5, planets.Distinct().Count());
                Assert.DoesNotContain(Planets.Earth, planets);

                d.Press(Keys.Up);
                // Up from the first row wraps to the fifth.
                Assert.True(Planet<bool[]>(d, "destinationPlanetHighlighted")[4]);
                d.Press(Keys.Down);
                Assert.Equal(new[] { true, false, false, false, false }, Planet<bool[]>(d, "destinationPlanetHighlighted"));
                // Left on the second row, the board opens again on the first row alone.
                d.Press(Keys.Down, Keys.Q, Keys.Enter);
                Assert.Equal(new[] { true, false, false, false, false }, Planet<bool[]>(d, "destinationPlanetHighlighted"));

                // A cargo above the capacity is refused.
                int[] cargo = Planet<int[]>(d, "destinationCargo");
                // The Robin's capacity is 10, as the first test shows, so a cargo of 11 gets no
                // confirm box, and 10 is then accepted.
                cargo[0] = 11;
                d.Press(Keys.Enter);
                Assert.False(Planet<bool>(d, "showConfirm"));
                cargo[0] = 10;

                d.Press(Keys.Enter);
                Assert.True(Planet<bool>(d, "showConfirm"));
                Assert.Equal(ConfirmMenuSelections.No, Planet<ConfirmMenuSelections>(d, "confirmMenuSelection"));
                d.Press(Keys.Left);
                Assert.Equal(ConfirmMenuSelections.Yes, Planet<ConfirmMenuSelections>(d, "confirmMenuSelection"));
                // Right moves back to No, so this Enter closes the box without starting a mission,
                // and CurrentPlanet is never written.
                d.Press(Keys.Right, Keys.Enter);
                // The extra frame gives the game time to act on the answer before the checks.
                d.Tick();
                Assert.False(Planet<bool>(d, "showConfirm"));
                Assert.False(d.Game.DataDictionary.ContainsKey(TData.CurrentPlanet));

                // The difficulty is written into the screen's own array, so the mission started
                // next carries Hard into CurrentDifficulty.
                Planet<Difficulty[]>(d, "destinationDifficulties")[0] = Difficulty.Hard;
                // Enter opens the confirm box on No, Left moves it to Yes and Enter accepts, which
                // starts the run on the next frame.
                d.Press(Keys.Enter, Keys.Left, Keys.Enter);
                d.Tick();
                Assert.Equal(RunTypes.Game, d.Game.CurrentRunType);
                Assert.Equal(Difficulty.Hard, d[TData.CurrentDifficulty]);
                Assert.Equal(GemeraldAmounts.One, d[TData.CurrentGemeralds]);
                Assert.Equal(30.0f, d[TData.RoundTimeRemaining]);
                Assert.Equal((int)planets[0], d[TData.CurrentPlanet]);
                Assert.Equal(50000L, d[TData.GemeraldPrice]);
            }
        }

        [Fact]
        public void ShopShipsSetTheColourAndBuyAndSelectShips()
        {
            using (GameDriver d = InShop(0))
            {
                d.Press(Keys.Right, Keys.Right, Keys.Right);
                Assert.Equal(ShopMenuSelections.Ships, Planet<ShopMenuSelections>(d, "currentShopMenuSelection"));
                d.Press(Keys.Left);
                Assert.Equal(ShopMenuSelections.Upgrades, Planet<ShopMenuSelections>(d, "currentShopMenuSelection"));
                d.Press(Keys.Right, Keys.Down);
                Assert.True(Planet<bool>(d, "inSubMenu"));
                d.Press(Keys.Up);
                Assert.False(Planet<bool>(d, "inSubMenu"));

                // Down enters the colour squares, and two Rights reach the third square, which is
                // Green in ShipColors order.
                d.Press(Keys.Down, Keys.Right, Keys.Right, Keys.Enter);
                Assert.Equal(ShipColors.Green, d[TData.ShipColor]);
                Assert.Equal(Color.Green, Planet<Color>(d, "currentColor"));

                // The Sparrow costs 100,000: cash must be above it.
                d[TData.Cash] = 100000L;
                // Two Downs from the colour squares reach the Sparrow row, where cash equal to the
                // price is refused.
                d.Press(Keys.Down, Keys.Down, Keys.Enter);
                Assert.Equal(false, d[TData.HasSparrow]);
                Assert.Equal(ShipTypes.Robin, d[TData.CurrentShip]);
                d[TData.Cash] = 150000L;
                d.Press(Keys.Enter);
                // At 150,000 the Sparrow's 100,000 is taken, the ship is selected, and cargo,
                // armor and fuel all become 25.
                Assert.Equal(50000L, d[TData.Cash]);
                Assert.Equal(true, d[TData.HasSparrow]);
                Assert.Equal(ShipTypes.Sparrow, d[TData.CurrentShip]);
                Assert.Equal(25, d[TData.CargoCapacity]);
                Assert.Equal(25, d[TData.ArmorMax]);
                Assert.Equal(25, d[TData.FuelMax]);

                // The Robin row is one Up from the Sparrow. A new game already owns the Robin, so
                // Enter only selects it, with no charge, and the three values go back to 10.
                d.Press(Keys.Up, Keys.Enter);
                Assert.Equal(ShipTypes.Robin, d[TData.CurrentShip]);
                Assert.Equal(50000L, d[TData.Cash]);
                Assert.Equal(10, d[TData.CargoCapacity]);
                Assert.Equal(10, d[TData.ArmorMax]);
                Assert.Equal(10, d[TData.FuelMax]);

                d.Press(Keys.Q);
                Assert.Equal(MenuSection.MainMenu, Planet<MenuSection>(d, "currentMenuSection"));
            }
        }

        [Fact]
        public void ShopWeaponsBuyUpToTheMaximumAndEquip()
        {
            using (GameDriver d = InShop(1))
            {
                // The price is read before buying because each purchase multiplies it by 1.25.
                float gunPrice = GlobalDefs.GunPrice;
                d[TData.Cash] = 1000000L;
                d.Press(Keys.Down, Keys.Right);
                Assert.Equal(WeaponSubMenuSelections.BuyGuns, Planet<WeaponSubMenuSelections>(d, "weaponMenuSelection"));
                d.Press(Keys.Enter);
                // A new game starts with one gun, so one purchase makes two and adds a second
                // Bullet to the equipped list.
                Assert.Equal(2, d[TData.GunCount]);
                Assert.Equal(1000000L - (long)gunPrice, d[TData.Cash]);
                Assert.Equal(gunPrice * 1.25f, GlobalDefs.GunPrice);
                Assert.Equal(new[] { ShotTypes.Bullet, ShotTypes.Bullet }, d[TData.CurrentWeapons]);
                // Two is the Robin's maximum: Buy goes away.
                Assert.False(Planet<bool[]>(d, "showBuys")[0]);
                Assert.Equal(WeaponSubMenuSelections.Guns, Planet<WeaponSubMenuSelections>(d, "weaponMenuSelection"));

                // Cash one below the laser price is refused, while cash equal to it is accepted
                // and leaves 0. Lasers need cash of at least the price, not above it as ships do.
                d[TData.Cash] = (long)GlobalDefs.LaserPrice - 1;
                d.Press(Keys.Down, Keys.Right, Keys.Enter);
                Assert.Equal(0, d[TData.LaserCount]);
                d[TData.Cash] = (long)GlobalDefs.LaserPrice;
                d.Press(Keys.Enter);
                Assert.Equal(1, d[TData.LaserCount]);
                Assert.Equal(0L, d[TData.Cash]);

                d.Press(Keys.Left, Keys.Right);
                Assert.Equal(WeaponSubMenuSelections.EquipLasers, Planet<WeaponSubMenuSelections>(d, "weaponMenuSelection"));
                d.Press(Keys.Enter);
                // Equipping lasers replaces both equipped bullets with the one laser owned.
                Assert.Equal(new[] { ShotTypes.Laser }, d[TData.CurrentWeapons]);
                Assert.Equal(new short[] { 1, 0, -1 }, Planet<short[]>(d, "showEquips"));
            }
        }

        [Fact]
        public void ShopUpgradesAreBoughtToMaxAndBoostTheNextRun()
        {
            using (GameDriver d = InShop(2))
            {
                float price = GlobalDefs.EngineUpgradePrice;
                // Cash equal to the upgrade price buys nothing, so EngineStrengthMax stays 0.
                d[TData.Cash] = (long)price;
                d.Press(Keys.Down, Keys.Enter);
                Assert.Equal(0.0f, d[TData.EngineStrengthMax]);
                d[TData.Cash] = 100000000L;
                d.Press(Keys.Enter);
                Assert.Equal(10.0f, d[TData.EngineStrengthMax]);
                Assert.Equal(price * 1.25f, GlobalDefs.EngineUpgradePrice);
                // Each purchase adds 10. After the first buy, seven more presses would reach 80,
                // so the 70 checked next shows the value stops at 70.
                for (int i = 0; i < 7; i++)
                {
                    d.Press(Keys.Enter);
                }
                Assert.Equal(70.0f, d[TData.EngineStrengthMax]);

                // Two Downs move from the engine row to the shield row. The weapon row is passed
                // over, so WeaponStrengthMax stays 0.
                d.Press(Keys.Down, Keys.Down, Keys.Enter);
                Assert.Equal(10.0f, d[TData.ShieldStrengthMax]);
                Assert.Equal(0.0f, d[TData.WeaponStrengthMax]);

                // Q returns to the main menu, Up wraps to MissionHub, and two Enters open the
                // board and pick its first mission. Left and Enter then answer Yes, which starts
                // the run.
                d.Press(Keys.Q, Keys.Up, Keys.Enter, Keys.Enter, Keys.Left, Keys.Enter);
                d.Tick();
                Assert.Equal(RunTypes.Game, d.Game.CurrentRunType);
                PlayerShip ship = d.Get<PlayerShip>("playerShip");
                Assert.Equal(10.0f, ship.ShieldPowerBoost);
                Assert.Equal(70.0f, ship.EnginePowerBoost);
                // At an even split the shield recharges 10 a second and the engine runs at 1; the
                // upgrades add their share of the grid to each.
                Assert.Equal(13.0, (float)GameDriver.Walk(ship, "shieldRechargeRate"), 2);
                Assert.Equal(2.05, (float)GameDriver.Walk(ship, "enginePower"), 2);
            }
        }
    }
}
