/*
 * Runs the screen shown while docked at a planet, built on XNA: Load fetches every texture once,
 * and SetPlanet rolls a fresh scene (starfield crop, station orbit start, five destination
 * missions) and resets the menus. After that, each frame Update reads keys and Draw renders the
 * result. Keys pass through a menu-section state machine: the main menu leads either to the
 * mission list, whose Enter opens a modal yes/no dialog that starts a game, or to a shop whose
 * Ships, Weapons and Upgrades tabs each hold a submenu. Purchases, equipment and mission choices
 * are read from and written to the shared dataDictionary keyed by TData, while prices live in
 * static GlobalDefs fields that each purchase raises. A single highlightRectangleDestination is
 * shared by every submenu and the mission list, so the Set...Highlight method that ran last
 * decides where the white highlight box is drawn.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using StarSwipeLibrary;

namespace StarSwipe
{
  /// <summary>
  /// Keeps all of its state in private fields rather than in separate menu objects. The menu enums
  /// record where the cursor is, and inSubMenu decides whether shop keys move between tabs or
  /// inside the current tab.
  /// </summary>
  public class PlanetScreen
  {

    /// <summary>
    /// Indexed by the integer value of a Planets member. Load fills eight slots, so SetPlanet's
    /// planet argument and the destination picks must stay within 0 to 7.
    /// </summary>
    Texture2D[] planetTextures;
    Texture2D stationTexture;
    /// <summary>
    /// Station position relative to the orbit centre. Update rotates it each frame, and Draw adds
    /// 720 to its y before drawing.
    /// </summary>
    Vector2 stationPosition;
    /// <summary>
    /// Region of the shared Stations sheet drawn for the current planet, chosen by SetPlanet.
    /// </summary>
    Rectangle stationSourceRectangle;
    /// <summary>
    /// Chooses which edge SetPlanet anchors the planet to. Load sets Left for all eight planets,
    /// and only the Left case also places the main and shop menus.
    /// </summary>
    PlanetLocation[] planetLocationEnums;
    /// <summary>
    /// Scale applied to both sides of a planet texture. For example, a 1000 by 800 texture at 0.5
    /// is drawn 500 by 400 pixels.
    /// </summary>
    float[] planetScales;

    //Currently Shown Planet
    Rectangle planetDestinationRectangle;
    /// <summary>
    /// Index of the planet the player is docked at. Draw also casts it to Planets to print its
    /// name.
    /// </summary>
    int planetIndex;

    Texture2D starfield;
    /// <summary>
    /// A 1280 by 720 window cut from the starfield texture at a random offset, chosen anew by each
    /// SetPlanet call.
    /// </summary>
    Rectangle starfieldSourceRectangle;
    
    //main menu data
    Texture2D planetMenu;
    /// <summary>
    /// Sheet holding the highlighted look of each main menu button, laid out at the same offsets as
    /// planetMenu. A region cut from it can therefore be drawn at the same offset inside the menu.
    /// </summary>
    Texture2D planetMenuHighlights;
    Rectangle planetMenuDestination;
    Rectangle planetMenuHighlightSource;
    /// <summary>
    /// Screen rectangle for the highlighted button: the menu corner plus the source region's
    /// offset. It is set by SetMenuHighlight.
    /// </summary>
    Rectangle planetMenuHighlightDest;

    //shop menu
    Texture2D shopMenu;
    /// <summary>
    /// Shop tab highlights use the same layout scheme as the main menu highlights, and the shop's
    /// rectangles are set by SetShopMenuHighlight.
    /// </summary>
    Texture2D shopMenuHighlights;
    Rectangle shopMenuDestination;
    Rectangle shopMenuHighlightSource;
    Rectangle shopMenuHighlightDest;

    //menu selections
    MainMenuSelections currentMenuSelection;
    /// <summary>
    /// Top-level state: it decides whether Update routes keys to the main, shop or mission menu,
    /// and which of them Draw renders.
    /// </summary>
    MenuSection currentMenuSection;
    ShopMenuSelections currentShopMenuSelection;
    /// <summary>
    /// Cursor positions inside each shop tab. Each is kept when its tab is left, but entering a tab
    /// with Down resets it to the tab's first item.
    /// </summary>
    ShipSubMenuSelections shipMenuSelection;
    WeaponSubMenuSelections weaponMenuSelection;

    //submenu logic
    bool inSubMenu;

    //ship submenu data
    Texture2D robinThumb;
    Texture2D robinThumOutline;
    Texture2D hawkThumb;
    Texture2D hawkThumbOutline;
    Texture2D sparrowThumb;
    Texture2D sparrowThumbOutline;
    Texture2D kestrelThumb;
    Texture2D kestrelThumbOutline;
    /// <summary>
    /// Destination rectangles for the four ship thumbnails. Load sets their sizes and SetPlanet
    /// their positions relative to the menu.
    /// </summary>
    Rectangle robinThumbDest;
    Rectangle hawkThumbDest;
    Rectangle sparrowThumbDest;
    Rectangle kestrelThumbDest;

    //weapon submenu data
    Texture2D gunThumb;
    Texture2D laserThumb;
    Texture2D missileThumb;
    /// <summary>
    /// Weapon thumbnail rectangles. The Price, Purchased, Equip and Buy text, as well as the Equip
    /// and Buy highlight boxes, are all laid out from these.
    /// </summary>
    Rectangle gunThumbDest;
    Rectangle laserThumbDest;
    Rectangle missileThumbDest;

    //weapon buying flags (buy,equip)
    bool[] showBuys;
    /// <summary>
    /// showBuys above tells, per weapon in the order guns, lasers, missiles, whether a Buy button
    /// is shown. These values use the same order: 1 means owned but not equipped, so an Equip
    /// button is shown; 0 means equipped and shown as Equipped; -1 means none owned, so nothing is
    /// drawn.
    /// </summary>
    short[] showEquips;

    //upgrade submenu
    Texture2D engineUpgradeThumb;
    Texture2D weaponUpgradeThumb;
    Texture2D shieldUpgradeThumb;
    Rectangle engineUpgradeDest;
    Rectangle weaponUpgradeDest;
    Rectangle shieldUpgradeDest;

    UpgradeSubMenuSelections upgradeMenuSelection;

    //submenu common
    Texture2D whiteTexture;
    /// <summary>
    /// A 20 by 20 region of the white texture, tinted to draw the colour swatches.
    /// whiteRectangleOrigin is its centre, so swatches are positioned by their centres.
    /// </summary>
    Rectangle whiteRectangleSource;
    /// <summary>
    /// A 10 by 10 region of the white texture, stretched over a destination rectangle to draw every
    /// highlight box, including the confirm dialog's.
    /// </summary>
    Rectangle highlightRectangleSource;
    /// <summary>
    /// A single highlight box shared by the ship, weapon and upgrade submenus and the mission list.
    /// It is overwritten by whichever Set...Highlight method runs last.
    /// </summary>
    Rectangle highlightRectangleDestination;
    Vector2 whiteRectangleOrigin;
    /// <summary>
    /// Centres of the five colour swatches relative to the shop menu's top-left corner, in the
    /// order red, blue, green, gold, purple.
    /// </summary>
    Vector2[] colorLocation;
    /// <summary>
    /// Tint matching the stored ShipColor. It is refreshed each shop frame and used for the Current
    /// swatch and the ship thumbnails.
    /// </summary>
    Color currentColor;

    //mission data
    Texture2D blankMenuTexture;
    /// <summary>
    /// Mission panel rectangle. Its size comes from the panel texture and its corner from the main
    /// menu's position.
    /// </summary>
    Rectangle blankMenuDestination;
    Texture2D confirmTexture;
    string confirmString = "Are You Sure?";
    ConfirmMenuSelections confirmMenuSelection;
    Rectangle confirmHighlightRectangle;
    /// <summary>
    /// showConfirm makes the dialog modal: while it is true, Update sends keys only to
    /// UpdateConfirmMenu. confirmAnswered is set when Enter closes the dialog, and
    /// UpdateMissionMenuSelection consumes it on a later frame.
    /// </summary>
    bool showConfirm;
    bool confirmAnswered;
    /// <summary>
    /// Parallel arrays of five entries, one per offered mission, filled by SetPlanet. The same
    /// index selects a mission's planet, difficulty, reward, gemeralds and cargo.
    /// </summary>
    Planets[] destinationPlanets;
    Difficulty[] destinationDifficulties;
    long[] destinationRewards;
    GemeraldAmounts[] destinationGemeralds;
    int[] destinationCargo;
    /// <summary>
    /// Exactly one entry is kept true while the mission list is in use. It marks the selected row
    /// and drives both movement and which mission Enter confirms.
    /// </summary>
    bool[] destinationPlanetHighlighted;

    //fonts
    SpriteFont font;
    SpriteFont largeFont;

    //inputs
    InputHandler input;
    IGame game;
    /// <summary>
    /// Shared game state passed in by the caller. Values are stored as object and cast back on
    /// every read, so each key must hold the type the casts here expect: int for counts and
    /// CargoCapacity, long for Cash, float for the strength maxima, and a ShotTypes array for
    /// CurrentWeapons.
    /// </summary>
    Dictionary<TData, Object> dataDictionary;

    /// <summary>
    /// Does nothing. Load must run before SetPlanet, and SetPlanet before the first Update or Draw,
    /// because those read fields that only these two methods fill.
    /// </summary>
    public PlanetScreen()
    {

    }

    /// <summary>
    /// Loads every texture and the large font, and sizes the thumbnails; positions that depend on
    /// where the menu sits are left to SetPlanet. The passed font f is kept for all normal text and
    /// for measuring labels.
    /// </summary>
    public void Load(ContentManager cont, InputHandler inp, IGame g, Dictionary<TData, Object> dic, SpriteFont f)
    {
      dataDictionary = dic;
      font = f;
      largeFont = cont.Load<SpriteFont>("Fonts\\Swfit_slLarge");
      stationTexture = cont.Load<Texture2D>("Textures\\Planets\\Stations");

      // The arrays are sized for the eight Planets values used below. Each slot is filled by
      // casting a Planets member to its index.
      planetTextures = new Texture2D[8];
      planetLocationEnums = new PlanetLocation[8];
      planetScales = new float[8];

      planetTextures[(int)Planets.BlueGreenRing] = cont.Load<Texture2D>("Textures\\Planets\\BlueGreenRingPlanet");
      planetLocationEnums[(int)Planets.BlueGreenRing] = PlanetLocation.Left;
      planetScales[(int)Planets.BlueGreenRing] = 0.5f;

      planetTextures[(int)Planets.BlueRing] = cont.Load<Texture2D>("Textures\\Planets\\BlueRingPlanet");
      planetLocationEnums[(int)Planets.BlueRing] = PlanetLocation.Left;
      planetScales[(int)Planets.BlueRing] = 0.5f;

      planetTextures[(int)Planets.BlueRingRight] = cont.Load<Texture2D>("Textures\\Planets\\BlueRingPlanetRight");
      planetLocationEnums[(int)Planets.BlueRingRight] = PlanetLocation.Left;
      planetScales[(int)Planets.BlueRingRight] = 0.6f;

      planetTextures[(int)Planets.Earth] = cont.Load<Texture2D>("Textures\\Planets\\Earth");
      planetLocationEnums[(int)Planets.Earth] = PlanetLocation.Left;
      planetScales[(int)Planets.Earth] = 0.5f;

      planetTextures[(int)Planets.Green] = cont.Load<Texture2D>("Textures\\Planets\\GreenPlanet");
      planetLocationEnums[(int)Planets.Green] = PlanetLocation.Left;
      planetScales[(int)Planets.Green] = 0.5f;

      planetTextures[(int)Planets.Red] = cont.Load<Texture2D>("Textures\\Planets\\RedPlanet");
      planetLocationEnums[(int)Planets.Red] = PlanetLocation.Left;
      planetScales[(int)Planets.Red] = 0.5f;

      planetTextures[(int)Planets.YellowGas] = cont.Load<Texture2D>("Textures\\Planets\\YellowGas");
      planetLocationEnums[(int)Planets.YellowGas] = PlanetLocation.Left;
      planetScales[(int)Planets.YellowGas] = 0.65f;

      planetTextures[(int)Planets.YellowRing] = cont.Load<Texture2D>("Textures\\Planets\\YellowRingPlanet");
      planetLocationEnums[(int)Planets.YellowRing] = PlanetLocation.Left;
      planetScales[(int)Planets.YellowRing] = 0.5f;

      starfield = cont.Load<Texture2D>("Textures\\Starfield");
      planetMenu = cont.Load<Texture2D>("Menus\\PlanetMenu");
      planetMenuHighlights = cont.Load<Texture2D>("Menus\\PlanetMenuHighlights");
      shopMenu = cont.Load<Texture2D>("Menus\\ShopMenu");
      shopMenuHighlights = cont.Load<Texture2D>("Menus\\ShopMenuHighlights");
      whiteTexture = cont.Load<Texture2D>("Textures\\white");
      whiteRectangleSource = new Rectangle(750, 0, 20, 20);
      // The origin is the swatch centre. 20 / 2 is integer division, giving (10, 10).
      whiteRectangleOrigin = new Vector2(whiteRectangleSource.Width / 2, whiteRectangleSource.Height / 2);
      highlightRectangleSource = new Rectangle(250, 0, 10, 10);

      // Each swatch centre sits 30 pixels right of the previous one. The first is 50 pixels plus
      // the width of the label "Color:  " from the menu's left edge, and all are 90 pixels below
      // its top. If the label measured 70 pixels, the centres would be at x 120, 150, 180, 210 and
      // 240.
      colorLocation = new Vector2[5];
      colorLocation[0] = new Vector2(50.0f + font.MeasureString("Color:  ").X, 90.0f);
      colorLocation[1] = new Vector2(80.0f + font.MeasureString("Color:  ").X, 90.0f);
      colorLocation[2] = new Vector2(110.0f + font.MeasureString("Color:  ").X, 90.0f);
      colorLocation[3] = new Vector2(140.0f + font.MeasureString("Color:  ").X, 90.0f);
      colorLocation[4] = new Vector2(170.0f + font.MeasureString("Color:  ").X, 90.0f);

      robinThumb = cont.Load<Texture2D>("Textures\\Ships\\RobinThumbnail");
      robinThumOutline = cont.Load<Texture2D>("Textures\\Ships\\RobinThumbnailOutline");
      sparrowThumb = cont.Load<Texture2D>("Textures\\Ships\\SparrowThumbnail");
      sparrowThumbOutline = cont.Load<Texture2D>("Textures\\Ships\\SparrowThumbnailOutline");
      hawkThumb = cont.Load<Texture2D>("Textures\\Ships\\HawkThumbnail");
      hawkThumbOutline = cont.Load<Texture2D>("Textures\\Ships\\HawkThumbnailOutline");
      kestrelThumb = cont.Load<Texture2D>("Textures\\Ships\\KestrelThumbnail");
      kestrelThumbOutline = cont.Load<Texture2D>("Textures\\Ships\\KestrelThumbnailOutline");

      // Thumbnails are drawn 60 pixels wide, with height scaled to keep the aspect ratio. A 120 by
      // 90 texture gives 120 / 60 = 2 and a height of 90 / 2 = 45. Positions stay at zero until
      // SetPlanet.
      robinThumbDest = new Rectangle(0, 0, 60, (int)(robinThumb.Height / (robinThumb.Width / 60.0f)));
      sparrowThumbDest = new Rectangle(0, 0, 60, (int)(sparrowThumb.Height / (sparrowThumb.Width / 60.0f)));
      hawkThumbDest = new Rectangle(0, 0, 60, (int)(hawkThumb.Height / (hawkThumb.Width / 60.0f)));
      kestrelThumbDest = new Rectangle(0, 0, 60, (int)(kestrelThumb.Height / (kestrelThumb.Width / 60.0f)));

      gunThumb = cont.Load<Texture2D>("Textures\\GunThumbnail");
      laserThumb = cont.Load<Texture2D>("Textures\\LaserThumbnail");
      missileThumb = cont.Load<Texture2D>("Textures\\MissileThumbnail");

      // Weapon thumbnails use the same aspect-preserving scaling at a width of 80 pixels.
      gunThumbDest = new Rectangle(0, 0, 80, (int)(gunThumb.Height / (gunThumb.Width / 80.0f)));
      laserThumbDest = new Rectangle(0, 0, 80, (int)(laserThumb.Height / (laserThumb.Width / 80.0f)));
      missileThumbDest = new Rectangle(0, 0, 80, (int)(missileThumb.Height / (missileThumb.Width / 80.0f)));

      // showBuys is refreshed when the Weapons tab is selected, and showEquips at the end of each
      // weapons submenu frame.
      showBuys = new bool[3];
      showEquips = new short[3];

      engineUpgradeThumb = cont.Load<Texture2D>("Textures\\EngineUpgradeThumbnail");
      weaponUpgradeThumb = cont.Load<Texture2D>("Textures\\WeaponUpgradeThumbnail");
      shieldUpgradeThumb = cont.Load<Texture2D>("Textures\\ShieldUpgradeThumbnail");

      // Upgrade thumbnails are also scaled to 80 pixels wide with their aspect ratio kept.
      engineUpgradeDest = new Rectangle(0, 0, 80, (int)(engineUpgradeThumb.Height / (engineUpgradeThumb.Width / 80.0f)));
      weaponUpgradeDest = new Rectangle(0, 0, 80, (int)(weaponUpgradeThumb.Height / (weaponUpgradeThumb.Width / 80.0f)));
      shieldUpgradeDest = new Rectangle(0, 0, 80, (int)(shieldUpgradeThumb.Height / (shieldUpgradeThumb.Width / 80.0f)));


      blankMenuTexture = cont.Load<Texture2D>("Menus\\BlankPlanetMenu");
      // The mission panel keeps the texture's own size; SetPlanet later moves it onto the main
      // menu's position.
      blankMenuDestination = new Rectangle(0, 0, blankMenuTexture.Width, blankMenuTexture.Height);

      confirmTexture = cont.Load<Texture2D>("Menus\\YesNoMenu");

      // input answers WasKeyPressed queries in Update, and game receives the ShowMenuScreen and
      // InitNewGame calls.
      input = inp;
      game = g;
    }

    /// <summary>
    /// Prepares the screen for a visit to the planet with index planet. It picks random scenery,
    /// places the menus and their items, rolls five missions and returns the cursor to the main
    /// menu. A new Random is created on each call.
    /// </summary>
    public void SetPlanet(int planet)
    {

      planetIndex = planet;

      Random rand = new Random();

      // Picks a random top-left corner that keeps the 1280 by 720 crop inside a 4096 by 4096
      // texture: x in [0, 2816) and y in [0, 3376).
      starfieldSourceRectangle = new Rectangle((int)(rand.NextDouble() * (4096 - 1280)), (int)(rand.NextDouble() * (4096 - 720)), 1280, 720);

      // Left puts the scaled planet in the bottom-left corner with its bottom edge on y 720. It
      // also places the menus 80 pixels from the right and 20 from the bottom of a 1280 by 720
      // screen. The Right and Bottom cases place only the planet.
      switch (planetLocationEnums[planetIndex])
      {
          case PlanetLocation.Left:
          // For example, a 1000-pixel-tall texture at scale 0.5 is drawn 500 tall, with its top at
          // 720 - 500 = 220.
          planetDestinationRectangle = new Rectangle(0, 720 - (int)(planetTextures[planetIndex].Height * planetScales[planetIndex]), (int)(planetTextures[planetIndex].Width * planetScales[planetIndex]), (int)(planetTextures[planetIndex].Height * planetScales[planetIndex]));
          planetMenuDestination = new Rectangle(1200 - planetMenu.Width, 700 - planetMenu.Height, planetMenu.Width, planetMenu.Height);
          // The shop menu shares the main menu's rectangle, so the tab highlight and all submenu
          // items are laid out from the same corner.
          shopMenuDestination = planetMenuDestination;
          break;
      case PlanetLocation.Right:
          planetDestinationRectangle = new Rectangle(1280 - (int)(planetTextures[planetIndex].Height * planetScales[planetIndex]), 720 - (int)(planetTextures[planetIndex].Height * planetScales[planetIndex]), (int)(planetTextures[planetIndex].Width * planetScales[planetIndex]), (int)(planetTextures[planetIndex].Height * planetScales[planetIndex]));
          break;
      case PlanetLocation.Bottom:
          planetDestinationRectangle = new Rectangle(800 - (int)(planetTextures[planetIndex].Height * planetScales[planetIndex]), 720 - (int)(planetTextures[planetIndex].Height * planetScales[planetIndex]), (int)(planetTextures[planetIndex].Width * planetScales[planetIndex]), (int)(planetTextures[planetIndex].Height * planetScales[planetIndex]));
          break;
      }

      //load shop menu destinations

      robinThumbDest.X = planetMenuDestination.X + 50;
      // Ship thumbnails form a column 50 pixels in from the menu's left edge. The first is 120
      // pixels down, and each next one sits 20 pixels below the bottom of the previous. With
      // 45-pixel-tall thumbnails they start at offsets 120, 185, 250 and 315.
      robinThumbDest.Y = planetMenuDestination.Y + 120;
      sparrowThumbDest.X = planetMenuDestination.X + 50;
      sparrowThumbDest.Y = robinThumbDest.Y + 20 + robinThumbDest.Height;
      hawkThumbDest.X = planetMenuDestination.X + 50;
      hawkThumbDest.Y = sparrowThumbDest.Y + 20 + sparrowThumbDest.Height;
      kestrelThumbDest.X = planetMenuDestination.X + 50;
      kestrelThumbDest.Y = hawkThumbDest.Y + 20 + hawkThumbDest.Height;

      // Weapon and upgrade thumbnails leave 80 pixels between items. This leaves room for the
      // price line under each thumbnail and for the text lines to its right.
      gunThumbDest.X = planetMenuDestination.X + 50;
      gunThumbDest.Y = planetMenuDestination.Y + 120;
      laserThumbDest.X = gunThumbDest.X;
      laserThumbDest.Y = gunThumbDest.Y + gunThumbDest.Height + 80;
      missileThumbDest.X = laserThumbDest.X;
      missileThumbDest.Y = laserThumbDest.Y + laserThumbDest.Height + 80;

      engineUpgradeDest.X = planetMenuDestination.X + 50;
      engineUpgradeDest.Y = planetMenuDestination.Y + 120;
      weaponUpgradeDest.X = engineUpgradeDest.X;
      weaponUpgradeDest.Y = engineUpgradeDest.Y + engineUpgradeDest.Height + 80;
      shieldUpgradeDest.X = weaponUpgradeDest.X;
      shieldUpgradeDest.Y = weaponUpgradeDest.Y + weaponUpgradeDest.Height + 80;

      //load mission menu destinations
      blankMenuDestination.X = planetMenuDestination.X;
      // The mission panel takes the main menu's top-left corner.
      blankMenuDestination.Y = planetMenuDestination.Y;

      // Picks the station sprite region; planets share regions two to a region. An index outside
      // these eight cases keeps the previous region.
      switch (planet)
      {
        case (int)Planets.Earth:
          stationSourceRectangle = new Rectangle(75, 20, 290, 390);
          break;
        case (int)Planets.BlueRing:
          stationSourceRectangle = new Rectangle(75, 20, 290, 390);
          break;
        case (int)Planets.BlueRingRight:
          stationSourceRectangle = new Rectangle(430, 20, 380, 380);
          break;
        case (int)Planets.BlueGreenRing:
          stationSourceRectangle = new Rectangle(430, 20, 380, 380);
          break;
        case (int)Planets.Green:
          stationSourceRectangle = new Rectangle(30, 470, 475, 400);
          break;
        case (int)Planets.Red:
          stationSourceRectangle = new Rectangle(30, 470, 475, 400);
          break;
        case (int)Planets.YellowGas:
          stationSourceRectangle = new Rectangle(575, 445, 345, 345);
          break;
        case (int)Planets.YellowRing:
          stationSourceRectangle = new Rectangle(575, 445, 345, 345);
          break;
      }

      // The station starts 648 pixels from the orbit centre and is rotated by pi minus a random
      // value in [0, 1) radians. Rotating (0, 648) by angle a gives (-648 sin a, 648 cos a). At a
      // = pi that is (0, -648), drawn at (0, 72) once Draw adds 720. At a = pi - 0.5 it is about
      // (-311, -569), drawn at about (-311, 151).
      stationPosition = new Vector2(0, 648);
      Matrix m = Matrix.CreateRotationZ((float)(MathHelper.Pi - rand.NextDouble()));
      stationPosition = Vector2.Transform(stationPosition, m);

      // Picks five different destinations other than the current planet.
      List<Planets> planets = new List<Planets>();

      for (int i = 0; i < 5; i++)
      {
        bool searching = true;
        while (searching == true)
        {
          // Math.Floor of a value in [0, 7.99) yields 0 to 7. Seven candidates remain for five
          // picks, so each retry loop ends once an unused index comes up.
          int planetToTry = (int)Math.Floor(rand.NextDouble() * 7.99);

          if (!planets.Contains((Planets)planetToTry) && planetToTry != planet)
          {
            planets.Add((Planets)planetToTry);
            searching = false;
          }
        }
      }

      destinationPlanets = planets.ToArray();

      // Row 0 starts selected. UpdateMainMenuSelection clears and reselects it each time the
      // mission list is opened.
      destinationPlanetHighlighted = new bool[5];
      destinationPlanetHighlighted[0] = true;

      destinationDifficulties = new Difficulty[5];
      destinationRewards = new long[5];
      destinationGemeralds = new GemeraldAmounts[5];
      destinationCargo = new int[5];

      // Difficulty and reward depend only on the row: two easy missions at 15,000, two medium at
      // 35,000 and one hard at 80,000.
      destinationDifficulties[0] = Difficulty.Easy;
      destinationRewards[0] = 15000;
      destinationDifficulties[1] = Difficulty.Easy;
      destinationRewards[1] = 15000;
      destinationDifficulties[2] = Difficulty.Medium;
      destinationRewards[2] = 35000;
      destinationDifficulties[3] = Difficulty.Medium;
      destinationRewards[3] = 35000;
      destinationDifficulties[4] = Difficulty.Hard;
      destinationRewards[4] = 80000;

      // Row 0 always offers One. The other rows take floor(r * 3.99 + 1), an integer from 1 to 4,
      // cast to GemeraldAmounts.
      destinationGemeralds[0] = GemeraldAmounts.One;
      for (int i = 1; i < destinationGemeralds.Length; i++)
      {
        int amt = (int)Math.Floor((rand.NextDouble() * 3.99) + 1);
        destinationGemeralds[i] = (GemeraldAmounts)amt;
      }

      // Row 0's cargo is 5 or 10 with even odds, regardless of its gemeralds.
      destinationCargo[0] = rand.NextDouble() > 0.5 ? 5 : 10;

      for (int i = 1; i < destinationCargo.Length; i++)
      {
        // Other rows start from a base set by difficulty (0, 10 or 25) and add an amount set by
        // gemerald count. For instance, the easy row with Four needs 0 + 80 = 80, a medium row
        // with Three needs 10 + 50 = 60, and the hard row with Two needs 25 + 5 = 30. The largest
        // possible value is 85, for hard with Four.
        switch (destinationDifficulties[i])
        {
          case Difficulty.Easy:
            destinationCargo[i] = 0;
            switch (destinationGemeralds[i])
            {
              case GemeraldAmounts.One:
                destinationCargo[i] += 5;
                break;
              case GemeraldAmounts.Two:
                destinationCargo[i] += 10;
                break;
              case GemeraldAmounts.Three:
                destinationCargo[i] += 50;
                break;
              case GemeraldAmounts.Four:
                destinationCargo[i] += 80;
                break;
            }
            break;
          case Difficulty.Medium:
            destinationCargo[i] = 10;
            switch (destinationGemeralds[i])
            {
              case GemeraldAmounts.One:
                destinationCargo[i] += 0;
                break;
              case GemeraldAmounts.Two:
                destinationCargo[i] += 15;
                break;
              case GemeraldAmounts.Three:
                destinationCargo[i] += 50;
                break;
              case GemeraldAmounts.Four:
                destinationCargo[i] += 60;
                break;
            }
            break;
          case Difficulty.Hard:
            destinationCargo[i] = 25;
            switch (destinationGemeralds[i])
            {
              case GemeraldAmounts.One:
                destinationCargo[i] += 0;
                break;
              case GemeraldAmounts.Two:
                destinationCargo[i] += 5;
                break;
              case GemeraldAmounts.Three:
                destinationCargo[i] += 25;
                break;
              case GemeraldAmounts.Four:
                destinationCargo[i] += 60;
                break;
            }
            break;
        }
      }

      // Every visit opens on the main menu with Mission Hub highlighted and the shop's Ships tab
      // preselected.
      currentMenuSection = MenuSection.MainMenu;
      SetMenuHighlight(MainMenuSelections.MissionHub);
      SetShopMenuHighlight(ShopMenuSelections.Ships);
    }

    /// <summary>
    /// Records the main menu choice and cuts the matching button from the highlight sheet. The
    /// destination adds the same offset to the menu corner, so the highlighted button is drawn
    /// exactly over the plain one. A value outside the two cases keeps the previous source region.
    /// </summary>
    public void SetMenuHighlight(MainMenuSelections newSelection)
    {
      currentMenuSelection = newSelection;
      switch (currentMenuSelection)
      {
        case MainMenuSelections.MissionHub:
          planetMenuHighlightSource = new Rectangle(35, 105, 400, 75);
          break;
        case MainMenuSelections.ShopHub:
          planetMenuHighlightSource = new Rectangle(35, 340, 400, 75);
          break;
      }

      planetMenuHighlightDest = new Rectangle(planetMenuDestination.X + planetMenuHighlightSource.X, planetMenuDestination.Y + planetMenuHighlightSource.Y, planetMenuHighlightSource.Width, planetMenuHighlightSource.Height);
    }

    /// <summary>
    /// Uses the same offset scheme for the shop tabs. Choosing Weapons also refreshes the Buy
    /// flags, so the tab shows the right buttons before its submenu is entered.
    /// </summary>
    public void SetShopMenuHighlight(ShopMenuSelections newSelection)
    {
      currentShopMenuSelection = newSelection;
      switch (currentShopMenuSelection)
      {
        case ShopMenuSelections.Ships:
          shopMenuHighlightSource = new Rectangle(25, 35, 100, 30);
          break;
        case ShopMenuSelections.Weapons:
          shopMenuHighlightSource = new Rectangle(140, 35, 150, 30);
          UpdateWeaponSubmenuVisibleButtons();
          break;
        case ShopMenuSelections.Upgrades:
          shopMenuHighlightSource = new Rectangle(315, 35, 150, 30);
          break;
      }

      shopMenuHighlightDest = new Rectangle(shopMenuDestination.X + shopMenuHighlightSource.X, shopMenuDestination.Y + shopMenuHighlightSource.Y, shopMenuHighlightSource.Width, shopMenuHighlightSource.Height);
    }

    /// <summary>
    /// Places the shared highlight box under the chosen colour swatch or ship thumbnail, 2 pixels
    /// larger on every side so it shows as a frame behind the item. For a swatch, the corner is the
    /// swatch centre minus half of 20, shifted from menu-relative to screen coordinates, then minus
    /// 2, which gives a 24 by 24 box.
    /// </summary>
    public void SetShipSubmenuHighlight(ShipSubMenuSelections newSelection)
    {
      shipMenuSelection = newSelection;
      switch (shipMenuSelection)
      {
        case ShipSubMenuSelections.ColorRed:
          highlightRectangleDestination = new Rectangle((int)colorLocation[0].X - whiteRectangleSource.Width / 2 + shopMenuDestination.Location.X - 2, (int)colorLocation[0].Y - whiteRectangleSource.Height / 2 + shopMenuDestination.Location.Y - 2, whiteRectangleSource.Width + 4, whiteRectangleSource.Height + 4);
          break;
        case ShipSubMenuSelections.ColorBlue:
          highlightRectangleDestination = new Rectangle((int)colorLocation[1].X - whiteRectangleSource.Width / 2 + shopMenuDestination.Location.X - 2, (int)colorLocation[1].Y - whiteRectangleSource.Height / 2 + shopMenuDestination.Location.Y - 2, whiteRectangleSource.Width + 4, whiteRectangleSource.Height + 4);
          break;
        case ShipSubMenuSelections.ColorGreen:
          highlightRectangleDestination = new Rectangle((int)colorLocation[2].X - whiteRectangleSource.Width / 2 + shopMenuDestination.Location.X - 2, (int)colorLocation[2].Y - whiteRectangleSource.Height / 2 + shopMenuDestination.Location.Y - 2, whiteRectangleSource.Width + 4, whiteRectangleSource.Height + 4);
          break;
        case ShipSubMenuSelections.ColorGold:
          highlightRectangleDestination = new Rectangle((int)colorLocation[3].X - whiteRectangleSource.Width / 2 + shopMenuDestination.Location.X - 2, (int)colorLocation[3].Y - whiteRectangleSource.Height / 2 + shopMenuDestination.Location.Y - 2, whiteRectangleSource.Width + 4, whiteRectangleSource.Height + 4);
          break;
        case ShipSubMenuSelections.ColorPurple:
          highlightRectangleDestination = new Rectangle((int)colorLocation[4].X - whiteRectangleSource.Width / 2 + shopMenuDestination.Location.X - 2, (int)colorLocation[4].Y - whiteRectangleSource.Height / 2 + shopMenuDestination.Location.Y - 2, whiteRectangleSource.Width + 4, whiteRectangleSource.Height + 4);
          break;
        case ShipSubMenuSelections.Robin:
          highlightRectangleDestination = new Rectangle(robinThumbDest.X - 2, robinThumbDest.Y - 2, robinThumbDest.Width + 4, robinThumbDest.Height + 4);
          break;
        case ShipSubMenuSelections.Sparrow:
          highlightRectangleDestination = new Rectangle(sparrowThumbDest.X - 2, sparrowThumbDest.Y - 2, sparrowThumbDest.Width + 4, sparrowThumbDest.Height + 4);
          break;
        case ShipSubMenuSelections.Hawk:
          highlightRectangleDestination = new Rectangle(hawkThumbDest.X - 2, hawkThumbDest.Y - 2, hawkThumbDest.Width + 4, hawkThumbDest.Height + 4);
          break;
        case ShipSubMenuSelections.Kestrel:
          highlightRectangleDestination = new Rectangle(kestrelThumbDest.X - 2, kestrelThumbDest.Y - 2, kestrelThumbDest.Width + 4, kestrelThumbDest.Height + 4);
          break;
      }
    }
    
    /// <summary>
    /// Thumbnail selections use the thumbnail's exact bounds. Equip and Buy selections frame the
    /// text drawn one and two font heights below the thumbnail's top. The box starts 8 pixels right
    /// of the thumbnail, 2 pixels left of where the text begins, and is 4 pixels wider than the
    /// measured word.
    /// </summary>
    public void SetWeaponSubmenuHighlight(WeaponSubMenuSelections newSelection)
    {
      weaponMenuSelection = newSelection;
      switch (weaponMenuSelection)
      {
        case WeaponSubMenuSelections.Guns:
          highlightRectangleDestination = gunThumbDest;
          break;
        case WeaponSubMenuSelections.Lasers:
          highlightRectangleDestination = laserThumbDest;
          break;
        case WeaponSubMenuSelections.Missiles:
          highlightRectangleDestination = missileThumbDest;
          break;
        case WeaponSubMenuSelections.EquipGuns:
          highlightRectangleDestination = new Rectangle(gunThumbDest.X + gunThumbDest.Width + 8, (int)(gunThumbDest.Y + GlobalDefs.fontHeight), (int)(font.MeasureString("Equip").X + 4), (int)(font.MeasureString("Equip").Y));
          break;
        case WeaponSubMenuSelections.EquipLasers:
          highlightRectangleDestination = new Rectangle(laserThumbDest.X + laserThumbDest.Width + 8, (int)(laserThumbDest.Y + GlobalDefs.fontHeight), (int)(font.MeasureString("Equip").X + 4), (int)(font.MeasureString("Equip").Y));
          break;
        case WeaponSubMenuSelections.EquipMissiles:
          highlightRectangleDestination = new Rectangle(missileThumbDest.X + missileThumbDest.Width + 8, (int)(missileThumbDest.Y + GlobalDefs.fontHeight), (int)(font.MeasureString("Equip").X + 4), (int)(font.MeasureString("Equip").Y));
          break;
        case WeaponSubMenuSelections.BuyGuns:
          highlightRectangleDestination = new Rectangle(gunThumbDest.X + gunThumbDest.Width + 8, (int)(gunThumbDest.Y + GlobalDefs.fontHeight * 2), (int)(font.MeasureString("Buy").X + 4), (int)(font.MeasureString("Buy").Y));
          break;
        case WeaponSubMenuSelections.BuyLasers:
          highlightRectangleDestination = new Rectangle(laserThumbDest.X + laserThumbDest.Width + 8, (int)(laserThumbDest.Y + GlobalDefs.fontHeight * 2), (int)(font.MeasureString("Buy").X + 4), (int)(font.MeasureString("Buy").Y));
          break;
        case WeaponSubMenuSelections.BuyMissiles:
          highlightRectangleDestination = new Rectangle(missileThumbDest.X + missileThumbDest.Width + 8, (int)(missileThumbDest.Y + GlobalDefs.fontHeight * 2), (int)(font.MeasureString("Buy").X + 4), (int)(font.MeasureString("Buy").Y));
          break;
      }
    }

    /// <summary>
    /// Upgrade selections use the thumbnail's exact bounds as the highlight box.
    /// </summary>
    public void SetUpgradeSubmenuHighlight(UpgradeSubMenuSelections newSelection)
    {
      upgradeMenuSelection = newSelection;
      switch (upgradeMenuSelection)
      {
        case UpgradeSubMenuSelections.EngineUpgrade:
          highlightRectangleDestination = engineUpgradeDest;
          break;
        case UpgradeSubMenuSelections.ShieldUpgrade:
          highlightRectangleDestination = shieldUpgradeDest;
          break;
        case UpgradeSubMenuSelections.WeaponUpgrade:
          highlightRectangleDestination = weaponUpgradeDest;
          break;
      }
    }

    /// <summary>
    /// Marks row newSelection as selected and frames its planet name. The row sits 100 pixels below
    /// the panel top plus (fontHeight + 10) per row, the same spacing DrawMissionsSubMenu uses, and
    /// the box starts 2 pixels above and to the left of the text. If fontHeight were 20, row 3's
    /// text would be 190 pixels down and its box at 188. This method only sets a flag, so the
    /// caller must clear the previous row. Values outside 0 to 4 change nothing.
    /// </summary>
    private void SetMissionMenuHighlight(int newSelection)
    {
      switch (newSelection)
      {
        case 0:
          destinationPlanetHighlighted[0] = true;
          // Every row's box height is measured from row 0's name.
          highlightRectangleDestination = new Rectangle(blankMenuDestination.X + 50 - 2, (int)(blankMenuDestination.Y + 100 - 2 + (GlobalDefs.fontHeight + 10) * 0), (int)(font.MeasureString(destinationPlanets[0].ToString()).X + 4), (int)(font.MeasureString(destinationPlanets[0].ToString()).Y + 4));
          break;
        case 1:
          destinationPlanetHighlighted[1] = true;
          highlightRectangleDestination = new Rectangle(blankMenuDestination.X + 50 - 2, (int)(blankMenuDestination.Y + 100 - 2 + (GlobalDefs.fontHeight + 10) * 1), (int)(font.MeasureString(destinationPlanets[1].ToString()).X + 4), (int)(font.MeasureString(destinationPlanets[0].ToString()).Y + 4));
          break;
        case 2:
          destinationPlanetHighlighted[2] = true;
          highlightRectangleDestination = new Rectangle(blankMenuDestination.X + 50 - 2, (int)(blankMenuDestination.Y + 100 - 2 + (GlobalDefs.fontHeight + 10) * 2), (int)(font.MeasureString(destinationPlanets[2].ToString()).X + 4), (int)(font.MeasureString(destinationPlanets[0].ToString()).Y + 4));
          break;
        case 3:
          destinationPlanetHighlighted[3] = true;
          highlightRectangleDestination = new Rectangle(blankMenuDestination.X + 50 - 2, (int)(blankMenuDestination.Y + 100 - 2 + (GlobalDefs.fontHeight + 10) * 3), (int)(font.MeasureString(destinationPlanets[3].ToString()).X + 4), (int)(font.MeasureString(destinationPlanets[0].ToString()).Y + 4));
          break;
        case 4:
          destinationPlanetHighlighted[4] = true;
          highlightRectangleDestination = new Rectangle(blankMenuDestination.X + 50 - 2, (int)(blankMenuDestination.Y + 100 - 2 + (GlobalDefs.fontHeight + 10) * 4), (int)(font.MeasureString(destinationPlanets[4].ToString()).X + 4), (int)(font.MeasureString(destinationPlanets[0].ToString()).Y + 4));
          break;
      }
    }

    /// <summary>
    /// Runs one frame of input. While the confirm dialog is open only it receives keys; otherwise
    /// the current section does. Escape is checked afterwards in every state, so it calls
    /// ShowMenuScreen even while the dialog is open. The station then advances along its orbit.
    /// </summary>
    public void Update(GameTime gameTime)
    {
      if (showConfirm)
      {
      UpdateConfirmMenu();
    }
      else
      {
        switch (currentMenuSection)
        {
          case MenuSection.MainMenu:
            UpdateMainMenuSelection();
            break;
          case MenuSection.ShopMenu:
            UpdateShopMenuSelection();
            break;
          case MenuSection.MisionMenu:
            UpdateMissionMenuSelection();
            break;
        }
      }

      // Escape is checked after the section handlers, so that frame's menu input has already been
      // applied.
      if (input.WasKeyPressed(Keys.Escape))
      {
        game.ShowMenuScreen();
      }

      // Rotates the station about the origin by pi / 8 radians per second of game time, so one
      // orbit takes 16 seconds. Draw places the origin at (0, 720), the bottom-left corner where
      // the planet sits.
      Matrix m = Matrix.CreateRotationZ((float)(gameTime.ElapsedGameTime.TotalSeconds * (Math.PI * 0.125)));

      stationPosition = Vector2.Transform(stationPosition, m);
    }

    /// <summary>
    /// Enter closes the dialog and flags the answer for UpdateMissionMenuSelection. That method
    /// only runs on a later frame, because Update skipped it while showConfirm was true. Right
    /// moves to No and Left to Yes, with no wrap.
    /// </summary>
    private void UpdateConfirmMenu()
    {
      if (input.WasKeyPressed(Keys.Enter))
      {
        showConfirm = false;
        confirmAnswered = true;
      }
      else if (input.WasKeyPressed(Keys.Right))
      {
        switch (confirmMenuSelection)
        {
          case ConfirmMenuSelections.No:
            break;
          case ConfirmMenuSelections.Yes:
            confirmMenuSelection = ConfirmMenuSelections.No;
            break;
        }
      }
      else if (input.WasKeyPressed(Keys.Left))
      {
        switch (confirmMenuSelection)
        {
          case ConfirmMenuSelections.No:
            confirmMenuSelection = ConfirmMenuSelections.Yes;
            break;
          case ConfirmMenuSelections.Yes:
            break;
        }
      }

      // Rebuilds the highlight box every frame. NO is drawn from x 690 and YES ends at x 590, so
      // the boxes start at 688 and at 588 minus the width of YES, each 4 pixels wider than the
      // word and 2 pixels above the text.
      switch (confirmMenuSelection)
      {
        case ConfirmMenuSelections.No:
          confirmHighlightRectangle = new Rectangle(688, 370, (int)(font.MeasureString("NO").X + 4), (int)(GlobalDefs.fontHeight + 4));
          break;
        case ConfirmMenuSelections.Yes:
          confirmHighlightRectangle = new Rectangle((int)(588 - font.MeasureString("YES").X), 370, (int)(font.MeasureString("YES").X + 4), (int)(GlobalDefs.fontHeight + 4));
          break;
      }
    }

    /// <summary>
    /// With only two entries, Up and Down both toggle the selection. Enter on Shop Hub switches the
    /// section.
    /// </summary>
    public void UpdateMainMenuSelection()
    {
      if (input.WasKeyPressed(Keys.Down))
      {
        switch (currentMenuSelection)
        {
          case MainMenuSelections.MissionHub:
            SetMenuHighlight(MainMenuSelections.ShopHub);
            break;
          case MainMenuSelections.ShopHub:
            SetMenuHighlight(MainMenuSelections.MissionHub);
            break;
        }
      }
      else if (input.WasKeyPressed(Keys.Up))
      {
        switch (currentMenuSelection)
        {
          case MainMenuSelections.MissionHub:
            SetMenuHighlight(MainMenuSelections.ShopHub);
            break;
          case MainMenuSelections.ShopHub:
            SetMenuHighlight(MainMenuSelections.MissionHub);
            break;
        }
      }
      else if (input.WasKeyPressed(Keys.Enter))
      {
        switch (currentMenuSelection)
        {
          case MainMenuSelections.ShopHub:
            currentMenuSection = MenuSection.ShopMenu;
            break;
          case MainMenuSelections.MissionHub:
            currentMenuSection = MenuSection.MisionMenu;
            // Clearing every flag before selecting row 0 keeps exactly one row selected each time
            // the list opens.
            Array.Clear(destinationPlanetHighlighted, 0, destinationPlanetHighlighted.Length);
            SetMissionMenuHighlight(0);
            break;
        }
      }
    }

    /// <summary>
    /// Up and Down move the single set flag with wrap-around. The first set flag found decides the
    /// current row, and the else branches stand for row 4. Enter opens the confirm dialog, starting
    /// on No, only when the selected mission's cargo fits CargoCapacity; for example, 60 cargo
    /// against a capacity of 50 is refused. Q returns to the main menu.
    /// </summary>
    private void UpdateMissionMenuSelection()
    {
      if (input.WasKeyPressed(Keys.Down))
      {
        if (destinationPlanetHighlighted[0])
        {
          destinationPlanetHighlighted[0] = false;
          SetMissionMenuHighlight(1);
        }
        else if (destinationPlanetHighlighted[1])
        {
          destinationPlanetHighlighted[1] = false;
          SetMissionMenuHighlight(2);
        }
        else if (destinationPlanetHighlighted[2])
        {
          destinationPlanetHighlighted[2] = false;
          SetMissionMenuHighlight(3);
        }
        else if (destinationPlanetHighlighted[3])
        {
          destinationPlanetHighlighted[3] = false;
          SetMissionMenuHighlight(4);
        }
        else
        {
          destinationPlanetHighlighted[4] = false;
          SetMissionMenuHighlight(0);
        }
      }
      else if (input.WasKeyPressed(Keys.Up))
      {
        if (destinationPlanetHighlighted[0])
        {
          destinationPlanetHighlighted[0] = false;
          SetMissionMenuHighlight(4);
        }
        else if (destinationPlanetHighlighted[1])
        {
          destinationPlanetHighlighted[1] = false;
          SetMissionMenuHighlight(0);
        }
        else if (destinationPlanetHighlighted[2])
        {
          destinationPlanetHighlighted[2] = false;
          SetMissionMenuHighlight(1);
        }
        else if (destinationPlanetHighlighted[3])
        {
          destinationPlanetHighlighted[3] = false;
          SetMissionMenuHighlight(2);
        }
        else
        {
          destinationPlanetHighlighted[4] = false;
          SetMissionMenuHighlight(3);
        }
      }
      else if (input.WasKeyPressed(Keys.Enter))
      {
        // Each branch pairs a row's flag with that row's own cargo test, so with one flag set only
        // the selected row can pass.
        bool valid = false;

        if (destinationPlanetHighlighted[0] && destinationCargo[0] <= (int)dataDictionary[TData.CargoCapacity])
        {
          valid = true;
        }
        else if (destinationPlanetHighlighted[1] && destinationCargo[1] <= (int)dataDictionary[TData.CargoCapacity])
        {
          valid = true;
        }
        else if (destinationPlanetHighlighted[2] && destinationCargo[2] <= (int)dataDictionary[TData.CargoCapacity])
        {
          valid = true;
        }
        else if (destinationPlanetHighlighted[3] && destinationCargo[3] <= (int)dataDictionary[TData.CargoCapacity])
        {
          valid = true;
        }
        else if (destinationPlanetHighlighted[4] && destinationCargo[4] <= (int)dataDictionary[TData.CargoCapacity])
        {
          valid = true;
        }

        if (valid)
        {
          showConfirm = true;
          confirmMenuSelection = ConfirmMenuSelections.No;
          confirmAnswered = false;
        }
      }
      else if (input.WasKeyPressed(Keys.Q))
      {
        // Leaving also clears inSubMenu, so the shop opens at its tab row next time.
        inSubMenu = false;
        currentMenuSection = MenuSection.MainMenu;
      }

      // handle the confirm stuff
      if (confirmAnswered)
      {
        // Clearing the flag first means the answer is handled only once. On No the dialog just
        // stays closed.
        confirmAnswered = false;

        if (confirmMenuSelection == ConfirmMenuSelections.Yes)
        {
          for (int i = 0; i < destinationDifficulties.Length; i++)
          {
            if (destinationPlanetHighlighted[i] == true)
            {
              // On Yes, the selected mission's difficulty, gemeralds and planet index are written,
              // along with a float round time of 30 and a long GemeraldPrice of 10,000, 25,000 or
              // 50,000 by difficulty. InitNewGame is called only after these writes.
              dataDictionary[TData.CurrentDifficulty] = destinationDifficulties[i];
              dataDictionary[TData.CurrentGemeralds] = destinationGemeralds[i];
              dataDictionary[TData.RoundTimeRemaining] = 30.0f;
              dataDictionary[TData.CurrentPlanet] = (int)destinationPlanets[i];

              switch (destinationDifficulties[i])
              {
                case Difficulty.Easy:
                  dataDictionary[TData.GemeraldPrice] = 10000L;
                  break;
                case Difficulty.Medium:
                  dataDictionary[TData.GemeraldPrice] = 25000L;
                  break;
                case Difficulty.Hard:
                  dataDictionary[TData.GemeraldPrice] = 50000L;
                  break;
              }
            }
          }

          game.InitNewGame();
        }
      }
    }

    /// <summary>
    /// Left and Right cycle the three tabs with wrap, and Down enters the current tab's submenu at
    /// its first item; all three act only outside a submenu. Inside one, every key goes to that
    /// tab's handler, whose Up on the first item clears inSubMenu.
    /// </summary>
    public void UpdateShopMenuSelection()
    {
      if (input.WasKeyPressed(Keys.Right) && !inSubMenu)
      {
        switch (currentShopMenuSelection)
        {
          case ShopMenuSelections.Ships:
            SetShopMenuHighlight(ShopMenuSelections.Weapons);
            break;
          case ShopMenuSelections.Weapons:
            SetShopMenuHighlight(ShopMenuSelections.Upgrades);
            break;
          case ShopMenuSelections.Upgrades:
            SetShopMenuHighlight(ShopMenuSelections.Ships);
            break;
        }
      }
      else if (input.WasKeyPressed(Keys.Left) && !inSubMenu)
      {
        switch (currentShopMenuSelection)
        {
          case ShopMenuSelections.Ships:
            SetShopMenuHighlight(ShopMenuSelections.Upgrades);
            break;
          case ShopMenuSelections.Weapons:
            SetShopMenuHighlight(ShopMenuSelections.Ships);
            break;
          case ShopMenuSelections.Upgrades:
            SetShopMenuHighlight(ShopMenuSelections.Weapons);
            break;
        }
      }
      else if (input.WasKeyPressed(Keys.Down) && !inSubMenu)
      {
        // Entering sets the tab's first item, which also moves the shared highlight box there
        // before it is drawn.
        inSubMenu = true;
        switch (currentShopMenuSelection)
        {
          case ShopMenuSelections.Ships:
            SetShipSubmenuHighlight(ShipSubMenuSelections.ColorRed);
            break;
          case ShopMenuSelections.Weapons:
            SetWeaponSubmenuHighlight(WeaponSubMenuSelections.Guns);
            break;
          case ShopMenuSelections.Upgrades:
            SetUpgradeSubmenuHighlight(UpgradeSubMenuSelections.EngineUpgrade);
            break;
        }
      }
      else if (inSubMenu)
      {
        switch (currentShopMenuSelection)
        {
          case ShopMenuSelections.Ships:
            UpdateShipsSubmenu();
            break;
          case ShopMenuSelections.Weapons:
            UpdateWeaponsSubmenu();
            break;
          case ShopMenuSelections.Upgrades:
            UpdateUpgradesSubmenu();
            break;
        }
      }

      // Q is checked after the handlers and works at both levels. It leaves to the main menu with
      // the Ships tab reselected.
      if (input.WasKeyPressed(Keys.Q))
      {
        inSubMenu = false;
        SetShopMenuHighlight(ShopMenuSelections.Ships);
        currentMenuSection = MenuSection.MainMenu;
      }

      // Refreshes the tint from the stored ShipColor every shop frame, so a colour chosen with
      // Enter shows on the Current swatch and the thumbnails in the next Draw. An unmatched value
      // keeps the last tint.
      switch ((ShipColors)dataDictionary[TData.ShipColor])
      {
        case ShipColors.Blue:
          currentColor = Color.Blue;
          break;
        case ShipColors.Red:
          currentColor = Color.Red;
          break;
        case ShipColors.Green:
          currentColor = Color.Green;
          break;
        case ShipColors.Gold:
          currentColor = Color.Gold;
          break;
        case ShipColors.Purple:
          currentColor = Color.Purple;
          break;
      }
    }

    /// <summary>
    /// Down moves from Engine to Weapon to Shield with no wrap. Up from Engine leaves the submenu
    /// for the tab row. Enter attempts the highlighted purchase.
    /// </summary>
    private void UpdateUpgradesSubmenu()
    {
      //move the highlight and end submenu logic
      if (input.WasKeyPressed(Keys.Down))
      {
        switch (upgradeMenuSelection)
        {
          case UpgradeSubMenuSelections.EngineUpgrade:
            SetUpgradeSubmenuHighlight(UpgradeSubMenuSelections.WeaponUpgrade);
            break;
          case UpgradeSubMenuSelections.WeaponUpgrade:
            SetUpgradeSubmenuHighlight(UpgradeSubMenuSelections.ShieldUpgrade);
            break;
        }
      }
      else if (input.WasKeyPressed(Keys.Up))
      {
        switch (upgradeMenuSelection)
        {
          case UpgradeSubMenuSelections.EngineUpgrade:
            inSubMenu = false;
            break;
          case UpgradeSubMenuSelections.ShieldUpgrade:
            SetUpgradeSubmenuHighlight(UpgradeSubMenuSelections.WeaponUpgrade);
            break;
          case UpgradeSubMenuSelections.WeaponUpgrade:
            SetUpgradeSubmenuHighlight(UpgradeSubMenuSelections.EngineUpgrade);
            break;
        }
      }
      //buy selected upgrade
      else if (input.WasKeyPressed(Keys.Enter))
      {
        switch (upgradeMenuSelection)
        {
          case UpgradeSubMenuSelections.EngineUpgrade:
            BuyEngineUpgrade();
            break;
          case UpgradeSubMenuSelections.WeaponUpgrade:
            BuyWeaponUpgrade();
            break;
          case UpgradeSubMenuSelections.ShieldUpgrade:
            BuyShieldUpgrade();
            break;
        }
      }
    }

    /// <summary>
    /// The colour swatches form one row that wraps under Left and Right. Down from any swatch goes
    /// to the Robin, then down the ship column to the Kestrel, where it stops. Up from Robin
    /// returns to the red swatch, whichever swatch was used before, and Up from any swatch leaves
    /// the submenu. Enter stores a colour or buys and selects a ship.
    /// </summary>
    private void UpdateShipsSubmenu()
    {
      //check for inputs
      if (input.WasKeyPressed(Keys.Right))
      {
        switch (shipMenuSelection)
        {
          case ShipSubMenuSelections.ColorRed:
            SetShipSubmenuHighlight(ShipSubMenuSelections.ColorBlue);
            break;
          case ShipSubMenuSelections.ColorBlue:
            SetShipSubmenuHighlight(ShipSubMenuSelections.ColorGreen);
            break;
          case ShipSubMenuSelections.ColorGreen:
            SetShipSubmenuHighlight(ShipSubMenuSelections.ColorGold);
            break;
          case ShipSubMenuSelections.ColorGold:
            SetShipSubmenuHighlight(ShipSubMenuSelections.ColorPurple);
            break;
          case ShipSubMenuSelections.ColorPurple:
            SetShipSubmenuHighlight(ShipSubMenuSelections.ColorRed);
            break;
        }
      }
      else if (input.WasKeyPressed(Keys.Left))
      {
        switch (shipMenuSelection)
        {
          case ShipSubMenuSelections.ColorRed:
            SetShipSubmenuHighlight(ShipSubMenuSelections.ColorPurple);
            break;
          case ShipSubMenuSelections.ColorBlue:
            SetShipSubmenuHighlight(ShipSubMenuSelections.ColorRed);
            break;
          case ShipSubMenuSelections.ColorGreen:
            SetShipSubmenuHighlight(ShipSubMenuSelections.ColorBlue);
            break;
          case ShipSubMenuSelections.ColorGold:
            SetShipSubmenuHighlight(ShipSubMenuSelections.ColorGreen);
            break;
          case ShipSubMenuSelections.ColorPurple:
            SetShipSubmenuHighlight(ShipSubMenuSelections.ColorGold);
            break;
        }
      }
      else if (input.WasKeyPressed(Keys.Down))
      {
        switch (shipMenuSelection)
        {
          case ShipSubMenuSelections.ColorRed:
            SetShipSubmenuHighlight(ShipSubMenuSelections.Robin);
            break;
          case ShipSubMenuSelections.ColorBlue:
            SetShipSubmenuHighlight(ShipSubMenuSelections.Robin);
            break;
          case ShipSubMenuSelections.ColorGreen:
            SetShipSubmenuHighlight(ShipSubMenuSelections.Robin);
            break;
          case ShipSubMenuSelections.ColorGold:
            SetShipSubmenuHighlight(ShipSubMenuSelections.Robin);
            break;
          case ShipSubMenuSelections.ColorPurple:
            SetShipSubmenuHighlight(ShipSubMenuSelections.Robin);
            break;
          case ShipSubMenuSelections.Robin:
            SetShipSubmenuHighlight(ShipSubMenuSelections.Sparrow);
            break;
          case ShipSubMenuSelections.Sparrow:
            SetShipSubmenuHighlight(ShipSubMenuSelections.Hawk);
            break;
          case ShipSubMenuSelections.Hawk:
            SetShipSubmenuHighlight(ShipSubMenuSelections.Kestrel);
            break;
        }
      }
      else if (input.WasKeyPressed(Keys.Up))
      {
        switch (shipMenuSelection)
        {
          case ShipSubMenuSelections.ColorRed:
            inSubMenu = false;
            break;
          case ShipSubMenuSelections.ColorBlue:
            inSubMenu = false;
            break;
          case ShipSubMenuSelections.ColorGreen:
            inSubMenu = false;
            break;
          case ShipSubMenuSelections.ColorGold:
            inSubMenu = false;
            break;
          case ShipSubMenuSelections.ColorPurple:
            inSubMenu = false;
            break;
          case ShipSubMenuSelections.Robin:
            SetShipSubmenuHighlight(ShipSubMenuSelections.ColorRed);
            break;
          case ShipSubMenuSelections.Sparrow:
            SetShipSubmenuHighlight(ShipSubMenuSelections.Robin);
            break;
          case ShipSubMenuSelections.Hawk:
            SetShipSubmenuHighlight(ShipSubMenuSelections.Sparrow);
            break;
          case ShipSubMenuSelections.Kestrel:
            SetShipSubmenuHighlight(ShipSubMenuSelections.Hawk);
            break;
        }
      }
      else if (input.WasKeyPressed(Keys.Enter))
      {
        switch (shipMenuSelection)
        {
          case ShipSubMenuSelections.ColorRed:
            dataDictionary[TData.ShipColor] = ShipColors.Red;
            break;
          case ShipSubMenuSelections.ColorBlue:
            dataDictionary[TData.ShipColor] = ShipColors.Blue;
            break;
          case ShipSubMenuSelections.ColorGreen:
            dataDictionary[TData.ShipColor] = ShipColors.Green;
            break;
          case ShipSubMenuSelections.ColorGold:
            dataDictionary[TData.ShipColor] = ShipColors.Gold;
            break;
          case ShipSubMenuSelections.ColorPurple:
            dataDictionary[TData.ShipColor] = ShipColors.Purple;
            break;
          case ShipSubMenuSelections.Robin:
            BuyAndSelectRobin();
            break;
          case ShipSubMenuSelections.Hawk:
            BuyAndSelectHawk();
            break;
          case ShipSubMenuSelections.Sparrow:
            BuyAndSelectSparrow();
            break;
          case ShipSubMenuSelections.Kestrel:
            BuyAndSelectKestrel();
            break;
        }
      }
    }

    /// <summary>
    /// Works out the current ship's weapon limit and moves the highlight over the thumbnail column
    /// and the Equip and Buy buttons beside each thumbnail. It then acts on Enter and recomputes
    /// which buttons are shown. An unmatched ship type leaves maxWeapons at 0.
    /// </summary>
    private void UpdateWeaponsSubmenu()
    {
      int maxWeapons = 0;
      switch ((ShipTypes)dataDictionary[TData.CurrentShip])
      {
        case ShipTypes.Robin:
          maxWeapons = GlobalDefs.RobinMaxWeapons;
          break;
        case ShipTypes.Sparrow:
          maxWeapons = GlobalDefs.SparrowMaxWeapons;
          break;
        case ShipTypes.Hawk:
          maxWeapons = GlobalDefs.HawkMaxWeapons;
          break;
        case ShipTypes.Kestrel:
          maxWeapons = GlobalDefs.KestrelMaxWeapons;
          break;
      }

      // Right from a thumbnail goes to its Equip button when shown, otherwise to its Buy button
      // when shown, otherwise stays put.
      if (input.WasKeyPressed(Keys.Right))
      {
        switch (weaponMenuSelection)
        {
          case WeaponSubMenuSelections.Guns:
            if (showEquips[0] == 1)
            {
              SetWeaponSubmenuHighlight(WeaponSubMenuSelections.EquipGuns);
            }
            else if (showBuys[0])
            {
              SetWeaponSubmenuHighlight(WeaponSubMenuSelections.BuyGuns);
            }
            break;
          case WeaponSubMenuSelections.Lasers:
            if (showEquips[1] == 1)
            {
              SetWeaponSubmenuHighlight(WeaponSubMenuSelections.EquipLasers);
            }
            else if (showBuys[1])
            {
              SetWeaponSubmenuHighlight(WeaponSubMenuSelections.BuyLasers);
            }
            break;
          case WeaponSubMenuSelections.Missiles:
            if (showEquips[2] == 1)
            {
              SetWeaponSubmenuHighlight(WeaponSubMenuSelections.EquipMissiles);
            }
            else if (showBuys[2])
            {
              SetWeaponSubmenuHighlight(WeaponSubMenuSelections.BuyMissiles);
            }
            break;
        }
      }
      else if (input.WasKeyPressed(Keys.Left))
      {
        // Left from any Equip or Buy button returns to that weapon's thumbnail.
        switch (weaponMenuSelection)
        {
          case WeaponSubMenuSelections.BuyGuns:
            SetWeaponSubmenuHighlight(WeaponSubMenuSelections.Guns);
            break;
          case WeaponSubMenuSelections.EquipGuns:
            SetWeaponSubmenuHighlight(WeaponSubMenuSelections.Guns);
            break;
          case WeaponSubMenuSelections.BuyLasers:
            SetWeaponSubmenuHighlight(WeaponSubMenuSelections.Lasers);
            break;
          case WeaponSubMenuSelections.EquipLasers:
            SetWeaponSubmenuHighlight(WeaponSubMenuSelections.Lasers);
            break;
          case WeaponSubMenuSelections.BuyMissiles:
            SetWeaponSubmenuHighlight(WeaponSubMenuSelections.Missiles);
            break;
          case WeaponSubMenuSelections.EquipMissiles:
            SetWeaponSubmenuHighlight(WeaponSubMenuSelections.Missiles);
            break;
        }
      }
      else if (input.WasKeyPressed(Keys.Down))
      {
        // Down from an Equip button goes to the Buy button below it when shown, otherwise to the
        // next weapon's thumbnail. Nothing moves from Missiles, from BuyMissiles, or from
        // EquipMissiles when no Buy is shown.
        switch (weaponMenuSelection)
        {
          case WeaponSubMenuSelections.Guns:
            SetWeaponSubmenuHighlight(WeaponSubMenuSelections.Lasers);
            break;
          case WeaponSubMenuSelections.Lasers:
            SetWeaponSubmenuHighlight(WeaponSubMenuSelections.Missiles);
            break;
          case WeaponSubMenuSelections.EquipGuns:
            if (showBuys[0])
              SetWeaponSubmenuHighlight(WeaponSubMenuSelections.BuyGuns);
            else
              SetWeaponSubmenuHighlight(WeaponSubMenuSelections.Lasers);
            break;
          case WeaponSubMenuSelections.BuyGuns:
            SetWeaponSubmenuHighlight(WeaponSubMenuSelections.Lasers);
            break;
          case WeaponSubMenuSelections.EquipLasers:
            if (showBuys[1])
              SetWeaponSubmenuHighlight(WeaponSubMenuSelections.BuyLasers);
            else
              SetWeaponSubmenuHighlight(WeaponSubMenuSelections.Missiles);
            break;
          case WeaponSubMenuSelections.BuyLasers:
            SetWeaponSubmenuHighlight(WeaponSubMenuSelections.Missiles);
            break;
          case WeaponSubMenuSelections.EquipMissiles:
            if (showBuys[2])
              SetWeaponSubmenuHighlight(WeaponSubMenuSelections.BuyMissiles);
            break;
        }
      }
      else if (input.WasKeyPressed(Keys.Up))
      {
        // Up from Guns leaves the submenu. From a Buy button it goes to the Equip button above
        // when shown, otherwise to the thumbnail.
        switch (weaponMenuSelection)
        {
          case WeaponSubMenuSelections.Guns:
            inSubMenu = false;
            break;
          case WeaponSubMenuSelections.Lasers:
            SetWeaponSubmenuHighlight(WeaponSubMenuSelections.Guns);
            break;
          case WeaponSubMenuSelections.Missiles:
            SetWeaponSubmenuHighlight(WeaponSubMenuSelections.Lasers);
            break;
          case WeaponSubMenuSelections.EquipGuns:
            SetWeaponSubmenuHighlight(WeaponSubMenuSelections.Guns);
            break;
          case WeaponSubMenuSelections.BuyGuns:
            if (showEquips[0] == 1)
              SetWeaponSubmenuHighlight(WeaponSubMenuSelections.EquipGuns);
            else
              SetWeaponSubmenuHighlight(WeaponSubMenuSelections.Guns);
            break;
          case WeaponSubMenuSelections.EquipLasers:
            SetWeaponSubmenuHighlight(WeaponSubMenuSelections.Lasers);
            break;
          case WeaponSubMenuSelections.BuyLasers:
            if (showEquips[1] == 1)
              SetWeaponSubmenuHighlight(WeaponSubMenuSelections.EquipLasers);
            else
              SetWeaponSubmenuHighlight(WeaponSubMenuSelections.Lasers);
            break;
          case WeaponSubMenuSelections.BuyMissiles:
            if (showEquips[2] == 1)
              SetWeaponSubmenuHighlight(WeaponSubMenuSelections.EquipMissiles);
            else
              SetWeaponSubmenuHighlight(WeaponSubMenuSelections.Missiles);
            break;
          case WeaponSubMenuSelections.EquipMissiles:
            SetWeaponSubmenuHighlight(WeaponSubMenuSelections.Missiles);
            break;
        }
      }
      else if (input.WasKeyPressed(Keys.Enter))
      {
        // Each action receives maxWeapons so the loadout it builds is capped at the current ship's
        // limit.
        switch (weaponMenuSelection)
        {
          case WeaponSubMenuSelections.BuyGuns:
            BuyGuns(maxWeapons);
            break;
          case WeaponSubMenuSelections.BuyLasers:
            BuyLasers(maxWeapons);
            break;
          case WeaponSubMenuSelections.BuyMissiles:
            BuyMissiles(maxWeapons);
            break;
          case WeaponSubMenuSelections.EquipGuns:
            EquipGuns(maxWeapons);
            break;
          case WeaponSubMenuSelections.EquipLasers:
            EquipLasers(maxWeapons);
            break;
          case WeaponSubMenuSelections.EquipMissiles:
            EquipMissiles(maxWeapons);
            break;
        }

      }

      // Recomputes showEquips from the first entry of the equipped list, so that list must hold at
      // least one entry. The equipped weapon gets 0, and each other weapon gets 1 if at least one
      // is owned and -1 if none. A first entry outside the three types leaves showEquips as it
      // was.
      switch (((ShotTypes[])dataDictionary[TData.CurrentWeapons])[0])
      {
        case ShotTypes.Bullet:
          showEquips[0] = 0;
          // If the highlight is on the Equip button that just turned into Equipped, it moves back
          // to the thumbnail, because that button is no longer drawn.
          if (weaponMenuSelection == WeaponSubMenuSelections.EquipGuns)
          {
            SetWeaponSubmenuHighlight(WeaponSubMenuSelections.Guns);
          }

          if ((int)dataDictionary[TData.LaserCount] > 0)
          {
            showEquips[1] = 1;
          }
          else
          {
            showEquips[1] = -1;
          }

          if ((int)dataDictionary[TData.MissleCount] > 0)
          {
            showEquips[2] = 1;
          }
          else
          {
            showEquips[2] = -1;
          }

          break;
        case ShotTypes.Laser:
          if ((int)dataDictionary[TData.GunCount] > 0)
          {
            showEquips[0] = 1;
          }
          else
          {
            showEquips[0] = -1;
          }

          showEquips[1] = 0;
          if (weaponMenuSelection == WeaponSubMenuSelections.EquipLasers)
          {
            SetWeaponSubmenuHighlight(WeaponSubMenuSelections.Lasers);
          }

          if ((int)dataDictionary[TData.MissleCount] > 0)
          {
            showEquips[2] = 1;
          }
          else
          {
            showEquips[2] = -1;
          }

          break;
        case ShotTypes.Missile:
          if ((int)dataDictionary[TData.GunCount] > 0)
          {
            showEquips[0] = 1;
          }
          else
          {
            showEquips[0] = -1;
          }

          if ((int)dataDictionary[TData.LaserCount] > 0)
          {
            showEquips[1] = 1;
          }
          else
          {
            showEquips[1] = -1;
          }

          showEquips[2] = 0;
          if (weaponMenuSelection == WeaponSubMenuSelections.EquipMissiles)
          {
            SetWeaponSubmenuHighlight(WeaponSubMenuSelections.Missiles);
          }
          break;
      }

      // Runs last so the Buy flags reflect a purchase made this frame.
      UpdateWeaponSubmenuVisibleButtons();
    }

    /// <summary>
    /// Shows a Buy button for each weapon type while its owned count is below the current ship's
    /// limit. With a limit of 3, owning 3 guns hides the gun Buy button. An unmatched ship type
    /// leaves the flags unchanged.
    /// </summary>
    private void UpdateWeaponSubmenuVisibleButtons()
    {
      switch ((ShipTypes)dataDictionary[TData.CurrentShip])
      {
        case ShipTypes.Robin:
          if ((int)dataDictionary[TData.GunCount] < GlobalDefs.RobinMaxWeapons)
          {
            showBuys[0] = true;
          }
          else
          {
            showBuys[0] = false;
          }
          if ((int)dataDictionary[TData.LaserCount] < GlobalDefs.RobinMaxWeapons)
          {
            showBuys[1] = true;
          }
          else
          {
            showBuys[1] = false;
          }
          if ((int)dataDictionary[TData.MissleCount] < GlobalDefs.RobinMaxWeapons)
          {
            showBuys[2] = true;
          }
          else
          {
            showBuys[2] = false;
          }
          break;
        case ShipTypes.Sparrow:
          if ((int)dataDictionary[TData.GunCount] < GlobalDefs.SparrowMaxWeapons)
          {
            showBuys[0] = true;
          }
          else
          {
            showBuys[0] = false;
          }
          if ((int)dataDictionary[TData.LaserCount] < GlobalDefs.SparrowMaxWeapons)
          {
            showBuys[1] = true;
          }
          else
          {
            showBuys[1] = false;
          }
          if ((int)dataDictionary[TData.MissleCount] < GlobalDefs.SparrowMaxWeapons)
          {
            showBuys[2] = true;
          }
          else
          {
            showBuys[2] = false;
          }
          break;
        case ShipTypes.Hawk:
          if ((int)dataDictionary[TData.GunCount] < GlobalDefs.HawkMaxWeapons)
          {
            showBuys[0] = true;
          }
          else
          {
            showBuys[0] = false;
          }
          if ((int)dataDictionary[TData.LaserCount] < GlobalDefs.HawkMaxWeapons)
          {
            showBuys[1] = true;
          }
          else
          {
            showBuys[1] = false;
          }
          if ((int)dataDictionary[TData.MissleCount] < GlobalDefs.HawkMaxWeapons)
          {
            showBuys[2] = true;
          }
          else
          {
            showBuys[2] = false;
          }
          break;
        case ShipTypes.Kestrel:
          if ((int)dataDictionary[TData.GunCount] < GlobalDefs.KestrelMaxWeapons)
          {
            showBuys[0] = true;
          }
          else
          {
            showBuys[0] = false;
          }
          if ((int)dataDictionary[TData.LaserCount] < GlobalDefs.KestrelMaxWeapons)
          {
            showBuys[1] = true;
          }
          else
          {
            showBuys[1] = false;
          }
          if ((int)dataDictionary[TData.MissleCount] < GlobalDefs.KestrelMaxWeapons)
          {
            showBuys[2] = true;
          }
          else
          {
            showBuys[2] = false;
          }
          break;
      }

      // On every ship, a highlight on a Buy button that is now hidden is moved back to that
      // weapon's thumbnail.
      if (!showBuys[0] && weaponMenuSelection == WeaponSubMenuSelections.BuyGuns)
      {
        SetWeaponSubmenuHighlight(WeaponSubMenuSelections.Guns);
      }
      if (!showBuys[1] && weaponMenuSelection == WeaponSubMenuSelections.BuyLasers)
      {
        SetWeaponSubmenuHighlight(WeaponSubMenuSelections.Lasers);
      }
      if (!showBuys[2] && weaponMenuSelection == WeaponSubMenuSelections.BuyMissiles)
      {
        SetWeaponSubmenuHighlight(WeaponSubMenuSelections.Missiles);
      }
    }

    /// <summary>
    /// HasRobin is not checked, and selecting the Robin while it is already current changes
    /// nothing.
    /// </summary>
    private void BuyAndSelectRobin()
    {
      // Selecting the Robin costs nothing and sets armour, cargo and fuel maximums back to 10.
      if ((ShipTypes)dataDictionary[TData.CurrentShip] != ShipTypes.Robin)
      {
        dataDictionary[TData.CurrentShip] = ShipTypes.Robin;
        dataDictionary[TData.ArmorMax] = 10;
        dataDictionary[TData.CargoCapacity] = 10;
        dataDictionary[TData.FuelMax] = 10;
      }
    }

    /// <summary>
    /// One Enter press can both buy and select. The purchase needs cash strictly above the price,
    /// so cash equal to the price is not enough. Once owned, the ship is selected with armour,
    /// cargo and fuel maxima of 25, unless it is already current. The ship price is not raised
    /// after a purchase.
    /// </summary>
    private void BuyAndSelectSparrow()
    {
      if (!(bool)dataDictionary[TData.HasSparrow] && (long)dataDictionary[TData.Cash] > GlobalDefs.SparrowPrice)
      {
        dataDictionary[TData.Cash] = (long)((long)dataDictionary[TData.Cash] - GlobalDefs.SparrowPrice);
        dataDictionary[TData.HasSparrow] = true;
      }

      // Runs after the purchase step, so a ship bought in this call is selected at once; an owned
      // ship only needs this step.
      if ((bool)dataDictionary[TData.HasSparrow] && (ShipTypes)dataDictionary[TData.CurrentShip] != ShipTypes.Sparrow)
      {
        dataDictionary[TData.CurrentShip] = ShipTypes.Sparrow;
        dataDictionary[TData.ArmorMax] = 25;
        dataDictionary[TData.CargoCapacity] = 25;
        dataDictionary[TData.FuelMax] = 25;
      }
    }

    /// <summary>
    /// Follows the same buy-then-select pattern as the Sparrow, with HawkPrice and maxima of 50.
    /// </summary>
    private void BuyAndSelectHawk()
    {
      if (!(bool)dataDictionary[TData.HasHawk] && (long)dataDictionary[TData.Cash] > GlobalDefs.HawkPrice)
      {
        dataDictionary[TData.Cash] = (long)((long)dataDictionary[TData.Cash] - GlobalDefs.HawkPrice);
        dataDictionary[TData.HasHawk] = true;
      }

      if ((bool)dataDictionary[TData.HasHawk] && (ShipTypes)dataDictionary[TData.CurrentShip] != ShipTypes.Hawk)
      {
        dataDictionary[TData.CurrentShip] = ShipTypes.Hawk;
        dataDictionary[TData.ArmorMax] = 50;
        dataDictionary[TData.CargoCapacity] = 50;
        dataDictionary[TData.FuelMax] = 50;
      }
    }

    /// <summary>
    /// Follows the same buy-then-select pattern as the Sparrow, with KestrelPrice and maxima of
    /// 100.
    /// </summary>
    private void BuyAndSelectKestrel()
    {
      if (!(bool)dataDictionary[TData.HasKestrel] && (long)dataDictionary[TData.Cash] > GlobalDefs.KestrelPrice)
      {
        dataDictionary[TData.Cash] = (long)((long)dataDictionary[TData.Cash] - GlobalDefs.KestrelPrice);
        dataDictionary[TData.HasKestrel] =  true;
        
      }

      if ((bool)dataDictionary[TData.HasKestrel] && (ShipTypes)dataDictionary[TData.CurrentShip] != ShipTypes.Kestrel)
      {
      dataDictionary[TData.CurrentShip] = ShipTypes.Kestrel;
      dataDictionary[TData.ArmorMax] = 100;
      dataDictionary[TData.CargoCapacity] = 100;
      dataDictionary[TData.FuelMax] = 100; 
      }
    }

    /// <summary>
    /// Buys one level while the stored maximum is under 70 and cash is strictly above the price.
    /// The maximum grows by 10 and the price by a quarter, so 10,000 becomes 12,500, then 15,625.
    /// From 60, one purchase reaches 70, after which buying stops and the menu shows Max. The price
    /// is kept in a static GlobalDefs field, so it carries over to later visits.
    /// </summary>
    private void BuyShieldUpgrade()
    {
      if ((float)dataDictionary[TData.ShieldStrengthMax] < 70 && (long)dataDictionary[TData.Cash] > GlobalDefs.ShieldUpgradePrice)
      {
        dataDictionary[TData.ShieldStrengthMax] = 10 + (float)dataDictionary[TData.ShieldStrengthMax];
        dataDictionary[TData.Cash] = (long)((long)dataDictionary[TData.Cash] - GlobalDefs.ShieldUpgradePrice);
        GlobalDefs.ShieldUpgradePrice *= 1.25f;
      }
    }

    /// <summary>
    /// Applies the same rule as BuyShieldUpgrade to the weapon strength maximum and
    /// WeaponUpgradePrice.
    /// </summary>
    private void BuyWeaponUpgrade()
    {
      if ((float)dataDictionary[TData.WeaponStrengthMax] < 70 && (long)dataDictionary[TData.Cash] > GlobalDefs.WeaponUpgradePrice)
      {
        dataDictionary[TData.WeaponStrengthMax] = 10 + (float)dataDictionary[TData.WeaponStrengthMax];
        dataDictionary[TData.Cash] = (long)((long)dataDictionary[TData.Cash] - GlobalDefs.WeaponUpgradePrice);
        GlobalDefs.WeaponUpgradePrice *= 1.25f;
      }
    }

    /// <summary>
    /// Applies the same rule as BuyShieldUpgrade to the engine strength maximum and
    /// EngineUpgradePrice.
    /// </summary>
    private void BuyEngineUpgrade()
    {
      if ((float)dataDictionary[TData.EngineStrengthMax] < 70 && (long)dataDictionary[TData.Cash] > GlobalDefs.EngineUpgradePrice)
      {
        dataDictionary[TData.EngineStrengthMax] = 10 + (float)dataDictionary[TData.EngineStrengthMax];
        dataDictionary[TData.Cash] = (long)((long)dataDictionary[TData.Cash] - GlobalDefs.EngineUpgradePrice);
        GlobalDefs.EngineUpgradePrice *= 1.25f;
      }
    }

    /// <summary>
    /// Buys one gun when the count is below the ship's limit and cash is at least the price; unlike
    /// ships and upgrades, this test uses &gt;=. The price then rises by a quarter.
    /// </summary>
    private void BuyGuns(int maxWeapons)
    {
      if ((int)dataDictionary[TData.GunCount] < maxWeapons && (long)dataDictionary[TData.Cash] >= GlobalDefs.GunPrice)
      {
        dataDictionary[TData.GunCount] = (int)dataDictionary[TData.GunCount] + 1;
        dataDictionary[TData.Cash] = (long)((long)dataDictionary[TData.Cash] - GlobalDefs.GunPrice);
        GlobalDefs.GunPrice *= 1.25f;
      }

      // If guns are the equipped type, the loadout is rebuilt so a new gun joins it. This rebuild
      // also runs when nothing was bought.
      if (((ShotTypes[])dataDictionary[TData.CurrentWeapons])[0] == ShotTypes.Bullet)
      {
        EquipGuns(maxWeapons);
      }
    }

    /// <summary>
    /// Works like BuyGuns for lasers: a count below the limit, cash at least LaserPrice, a quarter
    /// price rise, and a rebuild when lasers are equipped.
    /// </summary>
    private void BuyLasers(int maxWeapons)
    {
      if ((int)dataDictionary[TData.LaserCount] < maxWeapons && (long)dataDictionary[TData.Cash] >= GlobalDefs.LaserPrice)
      {
        dataDictionary[TData.LaserCount] = (int)dataDictionary[TData.LaserCount] + 1;
        dataDictionary[TData.Cash] = (long)((long)dataDictionary[TData.Cash] - GlobalDefs.LaserPrice);
        GlobalDefs.LaserPrice *= 1.25f;
      }

      if (((ShotTypes[])dataDictionary[TData.CurrentWeapons])[0] == ShotTypes.Laser)
      {
        EquipLasers(maxWeapons);
      }
    }

    /// <summary>
    /// Works like BuyGuns for missiles, using MissleCount and MissilePrice.
    /// </summary>
    private void BuyMissiles(int maxWeapons)
    {
      if ((int)dataDictionary[TData.MissleCount] < maxWeapons && (long)dataDictionary[TData.Cash] >= GlobalDefs.MissilePrice)
      {
        dataDictionary[TData.MissleCount] = (int)dataDictionary[TData.MissleCount] + 1;
        dataDictionary[TData.Cash] = (long)((long)dataDictionary[TData.Cash] - GlobalDefs.MissilePrice);
        GlobalDefs.MissilePrice *= 1.25f;
      }

      if (((ShotTypes[])dataDictionary[TData.CurrentWeapons])[0] == ShotTypes.Missile)
      {
        EquipMissiles(maxWeapons);
      }
    }

    /// <summary>
    /// Replaces the whole loadout with one Bullet entry per owned gun, capped at the ship's limit.
    /// For example, 3 guns on a ship allowing 2 gives two entries. Equipping one type therefore
    /// unequips the others.
    /// </summary>
    private void EquipGuns(int maxWeapons)
    {
      ShotTypes[] newWeapons = new ShotTypes[MathHelper.Min((int)dataDictionary[TData.GunCount], maxWeapons)];
      for (int i = 0; i < newWeapons.Length; i++)
      {
        newWeapons[i] = ShotTypes.Bullet;
      }

      dataDictionary[TData.CurrentWeapons] = newWeapons;
    }

    /// <summary>
    /// Builds the loadout the same way from LaserCount, with Laser entries.
    /// </summary>
    private void EquipLasers(int maxWeapons)
    {
      ShotTypes[] newWeapons = new ShotTypes[MathHelper.Min((int)dataDictionary[TData.LaserCount], maxWeapons)];
      for (int i = 0; i < newWeapons.Length; i++)
      {
        newWeapons[i] = ShotTypes.Laser;
      }

      dataDictionary[TData.CurrentWeapons] = newWeapons;
    }

    /// <summary>
    /// Builds the loadout the same way from MissleCount, with Missile entries.
    /// </summary>
    private void EquipMissiles(int maxWeapons)
    {
      ShotTypes[] newWeapons = new ShotTypes[MathHelper.Min((int)dataDictionary[TData.MissleCount], maxWeapons)];
      for (int i = 0; i < newWeapons.Length; i++)
      {
        newWeapons[i] = ShotTypes.Missile;
      }

      dataDictionary[TData.CurrentWeapons] = newWeapons;
    }

    /// <summary>
    /// Draws from back to front: the starfield crop at the screen's corner, the planet, the
    /// station, the planet's name, then the current section's menu. The confirm dialog is drawn
    /// last so it covers everything. As SpriteBatch requires, sb must be between Begin and End.
    /// </summary>
    public void Draw(SpriteBatch sb)
    {
      sb.Draw(starfield, Vector2.Zero, starfieldSourceRectangle, Color.White);
      sb.Draw(planetTextures[planetIndex], planetDestinationRectangle, Color.White);
      // Adding 720 moves the orbit centre from the origin to the bottom-left corner of the screen.
      // The sprite is drawn at half size from its top-left corner.
      sb.Draw(stationTexture, stationPosition + new Vector2(0.0f, 720.0f), stationSourceRectangle, Color.White, 0.0f, Vector2.Zero, new Vector2(0.5f, 0.5f), SpriteEffects.None, 0.5f);
      sb.DrawString(largeFont, ((Planets)planetIndex).ToString(), new Vector2(25f, 200f), Color.White);

      switch (currentMenuSection)
      {
        case MenuSection.MainMenu:
          sb.Draw(planetMenu, planetMenuDestination, Color.White);
          sb.Draw(planetMenuHighlights, planetMenuHighlightDest, planetMenuHighlightSource, Color.White);
          break;
        case MenuSection.ShopMenu:
          sb.Draw(shopMenu, shopMenuDestination, Color.White);
          sb.Draw(shopMenuHighlights, shopMenuHighlightDest, shopMenuHighlightSource, Color.White);

          // The custom format "##,#" groups thousands with the current culture's separator, so
          // 1234567 prints as 1,234,567 where that separator is a comma. It prints nothing for 0,
          // which the next check replaces with "Cash: 0". The line is centred across the menu, 600
          // pixels below its top.
          long cash = (long)dataDictionary[TData.Cash];
          string cashString = "Cash: " + cash.ToString("##,#");
          if (cash == 0)
            cashString = "Cash: 0";
          sb.DrawString(font, cashString, new Vector2(shopMenuDestination.Location.X + shopMenuDestination.Width / 2f - font.MeasureString(cashString).X / 2, shopMenuDestination.Y + 600), Color.White);

          // The highlight box is drawn before the submenu items, so the items sit on top of it.
          // Only its 2-pixel margin, or the transparent parts of a thumbnail, show it.
          if (inSubMenu)
          {
            sb.Draw(whiteTexture, highlightRectangleDestination, highlightRectangleSource, Color.White);
          }

          switch (currentShopMenuSelection)
          {
            case ShopMenuSelections.Ships:
              DrawShipsSubMenu(sb);
              break;
            case ShopMenuSelections.Weapons:
              DrawWeaponsSubMenu(sb);
              break;
            case ShopMenuSelections.Upgrades:
              DrawUpgradesSubMenu(sb);
              break;
          }
          break;
        case MenuSection.MisionMenu:
          DrawMissionsSubMenu(sb);
          break;
      }

      if (showConfirm)
      {
        // The dialog is centred on a 1280 by 720 screen at (640, 360), with the question just
        // above the centre line and YES and NO on either side of x 640.
        sb.Draw(confirmTexture, new Vector2(640 - confirmTexture.Width / 2, 360 - confirmTexture.Height / 2), Color.White);
        sb.Draw(whiteTexture, confirmHighlightRectangle, highlightRectangleSource, Color.White);
        sb.DrawString(font, confirmString, new Vector2(640 - (font.MeasureString(confirmString).X / 2), 360 - font.MeasureString(confirmString).Y - 5), Color.White);

        // The selected answer is drawn in black on the white highlight box and the other answer in
        // white.
        switch (confirmMenuSelection)
        {
          case ConfirmMenuSelections.No:
            sb.DrawString(font, "NO", new Vector2(690, 372), Color.Black);
            sb.DrawString(font, "YES", new Vector2(590 - font.MeasureString("YES").X, 372), Color.White);
            break;
          case ConfirmMenuSelections.Yes:
            sb.DrawString(font, "NO", new Vector2(690, 372), Color.White);
            sb.DrawString(font, "YES", new Vector2(590 - font.MeasureString("YES").X, 372), Color.Black);
            break;
        }
      }
    }

    /// <summary>
    /// Draws the mission panel with the five destination names one row apart, the selected one in
    /// black on the highlight box. Below them, the selected mission's details appear at rows 7 to
    /// 10 of the same spacing, leaving a gap after row 4.
    /// </summary>
    private void DrawMissionsSubMenu(SpriteBatch sb)
    {
      sb.Draw(blankMenuTexture, blankMenuDestination, Color.White);
      sb.DrawString(font, "MISSIONS", new Vector2(blankMenuDestination.X + (blankMenuDestination.Width - font.MeasureString("MISSIONS").X) / 2, blankMenuDestination.Y + 50), Color.White);
      sb.Draw(whiteTexture, highlightRectangleDestination, highlightRectangleSource, Color.White);

      // Falls back to row 0 if no flag is set.
      int currentHighlightIndex = 0;

      for (int i = 0; i < destinationPlanets.Length; i++)
      {
        if (destinationPlanetHighlighted[i])
        {
          currentHighlightIndex = i;
          sb.DrawString(font, destinationPlanets[i].ToString(), new Vector2(blankMenuDestination.X + 50, blankMenuDestination.Y + 100 + (GlobalDefs.fontHeight + 10) * i), Color.Black);
        }
        else
        {
          sb.DrawString(font, destinationPlanets[i].ToString(), new Vector2(blankMenuDestination.X + 50, blankMenuDestination.Y + 100 + (GlobalDefs.fontHeight + 10) * i), Color.White);
        }
      }

      sb.DrawString(font, "Difficulty: " + destinationDifficulties[currentHighlightIndex].ToString(), new Vector2(blankMenuDestination.X + 50, blankMenuDestination.Y + 100 + (GlobalDefs.fontHeight + 10) * 7), Color.White);
      sb.DrawString(font, "Reward: " + destinationRewards[currentHighlightIndex].ToString(), new Vector2(blankMenuDestination.X + 50, blankMenuDestination.Y + 100 + (GlobalDefs.fontHeight + 10) * 8), Color.White);
      sb.DrawString(font, "Gemeralds: " + destinationGemeralds[currentHighlightIndex].ToString(), new Vector2(blankMenuDestination.X + 50, blankMenuDestination.Y + 100 + (GlobalDefs.fontHeight + 10) * 9), Color.White);

      // Cargo turns red when it exceeds CargoCapacity, the same test that stops Enter from opening
      // the dialog.
      if (destinationCargo[currentHighlightIndex] > (int)dataDictionary[TData.CargoCapacity])
      {
        sb.DrawString(font, "Cargo Amount: " + destinationCargo[currentHighlightIndex].ToString(), new Vector2(blankMenuDestination.X + 50, blankMenuDestination.Y + 100 + (GlobalDefs.fontHeight + 10) * 10), Color.Red);
      }
      else
      {
        sb.DrawString(font, "Cargo Amount: " + destinationCargo[currentHighlightIndex].ToString(), new Vector2(blankMenuDestination.X + 50, blankMenuDestination.Y + 100 + (GlobalDefs.fontHeight + 10) * 10), Color.White);
      }

      
      // Centred across the panel, 60 pixels above its bottom edge.
      sb.DrawString(font, "Cargo Space: " + dataDictionary[TData.CargoCapacity].ToString(), new Vector2(blankMenuDestination.X + blankMenuDestination.Width / 2 - font.MeasureString("Cargo Space: " + dataDictionary[TData.CargoCapacity].ToString()).X / 2, blankMenuDestination.Y + blankMenuDestination.Height - 60), Color.White);
    }

    /// <summary>
    /// Each upgrade gets a label one font height above its thumbnail. To its right go its level,
    /// the stored maximum divided by 10 (so 30 shows as 3), and the current price beneath. At 70 or
    /// more only "Upgrade Level: Max" is shown, the same limit that stops purchases.
    /// </summary>
    private void DrawUpgradesSubMenu(SpriteBatch sb)
    {
      sb.Draw(engineUpgradeThumb, engineUpgradeDest, Color.White);
      sb.Draw(weaponUpgradeThumb, weaponUpgradeDest, Color.White);
      sb.Draw(shieldUpgradeThumb, shieldUpgradeDest, Color.White);

      sb.DrawString(font, "Engine Upgrade", new Vector2(engineUpgradeDest.Location.X, engineUpgradeDest.Y - GlobalDefs.fontHeight), Color.White);
      sb.DrawString(font, "Weapon Upgrade", new Vector2(weaponUpgradeDest.Location.X, weaponUpgradeDest.Y - GlobalDefs.fontHeight), Color.White);
      sb.DrawString(font, "Shield Upgrade", new Vector2(shieldUpgradeDest.Location.X, shieldUpgradeDest.Y - GlobalDefs.fontHeight), Color.White);

      if ((float)dataDictionary[TData.EngineStrengthMax] < 70)
      {
        sb.DrawString(font, "Upgrade Level: " + ((float)dataDictionary[TData.EngineStrengthMax] / 10.0f).ToString(), new Vector2(engineUpgradeDest.X + engineUpgradeDest.Width + 10, engineUpgradeDest.Y), Color.White);
        sb.DrawString(font, "Price: " + GlobalDefs.EngineUpgradePrice.ToString("##,#"), new Vector2(engineUpgradeDest.X + engineUpgradeDest.Width + 10, engineUpgradeDest.Y + GlobalDefs.fontHeight + 5), Color.White);
      }
      else
      {
        sb.DrawString(font, "Upgrade Level: Max", new Vector2(engineUpgradeDest.X + engineUpgradeDest.Width + 10, engineUpgradeDest.Y), Color.White);
      }

      if ((float)dataDictionary[TData.WeaponStrengthMax] < 70)
      {
        sb.DrawString(font, "Upgrade Level: " + ((float)dataDictionary[TData.WeaponStrengthMax] / 10.0f).ToString(), new Vector2(weaponUpgradeDest.X + weaponUpgradeDest.Width + 10, weaponUpgradeDest.Y), Color.White);
        sb.DrawString(font, "Price: " + GlobalDefs.WeaponUpgradePrice.ToString("##,#"), new Vector2(weaponUpgradeDest.X + weaponUpgradeDest.Width + 10, weaponUpgradeDest.Y + GlobalDefs.fontHeight + 5), Color.White);
      }
      else
      {
        sb.DrawString(font, "Upgrade Level: Max", new Vector2(weaponUpgradeDest.X + weaponUpgradeDest.Width + 10, weaponUpgradeDest.Y), Color.White);
      }

      if ((float)dataDictionary[TData.ShieldStrengthMax] < 70)
      {
        sb.DrawString(font, "Upgrade Level: " + ((float)dataDictionary[TData.ShieldStrengthMax] / 10.0f).ToString(), new Vector2(shieldUpgradeDest.X + shieldUpgradeDest.Width + 10, shieldUpgradeDest.Y), Color.White);
        sb.DrawString(font, "Price: " + GlobalDefs.ShieldUpgradePrice.ToString("##,#"), new Vector2(shieldUpgradeDest.X + shieldUpgradeDest.Width + 10, shieldUpgradeDest.Y + GlobalDefs.fontHeight + 5), Color.White);
      }
      else
      {
        sb.DrawString(font, "Upgrade Level: Max", new Vector2(shieldUpgradeDest.X + shieldUpgradeDest.Width + 10, shieldUpgradeDest.Y), Color.White);
      }
    }

    /// <summary>
    /// Shows the current ship's limit, worked out as in UpdateWeaponsSubmenu, and each weapon's
    /// price under its thumbnail. To the right, three lines follow: the owned count, then Equip in
    /// orange or Equipped according to showEquips (nothing for -1), then Buy in green when showBuys
    /// allows.
    /// </summary>
    private void DrawWeaponsSubMenu(SpriteBatch sb)
    {
      string maxWeaponString = "Max Weapons: ";
      int maxWeapons = 0;
      switch ((ShipTypes)dataDictionary[TData.CurrentShip])
      {
        case ShipTypes.Robin:
          maxWeapons = GlobalDefs.RobinMaxWeapons;
          break;
        case ShipTypes.Sparrow:
          maxWeapons = GlobalDefs.SparrowMaxWeapons;
          break;
        case ShipTypes.Hawk:
          maxWeapons = GlobalDefs.HawkMaxWeapons;
          break;
        case ShipTypes.Kestrel:
          maxWeapons = GlobalDefs.KestrelMaxWeapons;
          break;
      }
      maxWeaponString += maxWeapons.ToString();

      sb.DrawString(font, maxWeaponString, new Vector2(shopMenuDestination.X + 50, shopMenuDestination.Y + 80), Color.White);


      sb.Draw(gunThumb, gunThumbDest, Color.White);
      sb.Draw(laserThumb, laserThumbDest, Color.White);
      sb.Draw(missileThumb, missileThumbDest, Color.White);

      sb.DrawString(font, "Price: " + GlobalDefs.GunPrice.ToString("##,#"), new Vector2(gunThumbDest.X, gunThumbDest.Y + gunThumbDest.Height), Color.White);
      sb.DrawString(font, "Price: " + GlobalDefs.LaserPrice.ToString("##,#"), new Vector2(laserThumbDest.X, laserThumbDest.Y + laserThumbDest.Height), Color.White);
      sb.DrawString(font, "Price: " + GlobalDefs.MissilePrice.ToString("##,#"), new Vector2(missileThumbDest.X, missileThumbDest.Y + missileThumbDest.Height), Color.White);

      sb.DrawString(font, "Purchased: " + (int)dataDictionary[TData.GunCount], new Vector2(gunThumbDest.X + gunThumbDest.Width + 10, gunThumbDest.Y), Color.White);
      sb.DrawString(font, "Purchased: " + (int)dataDictionary[TData.LaserCount], new Vector2(laserThumbDest.X + laserThumbDest.Width + 10, laserThumbDest.Y), Color.White);
      sb.DrawString(font, "Purchased: " + (int)dataDictionary[TData.MissleCount], new Vector2(missileThumbDest.X + missileThumbDest.Width + 10, missileThumbDest.Y), Color.White);

      // Text starts 10 pixels right of the thumbnail, 2 pixels inside the highlight box set for
      // Equip and Buy.
      if (showEquips[0] == 1)
        sb.DrawString(font, "Equip", new Vector2(gunThumbDest.X + gunThumbDest.Width + 10, gunThumbDest.Y + GlobalDefs.fontHeight + 0), Color.Orange);
      else if (showEquips[0] == 0)
        sb.DrawString(font, "Equipped", new Vector2(gunThumbDest.X + gunThumbDest.Width + 10, gunThumbDest.Y + GlobalDefs.fontHeight), Color.White);

      if (showEquips[1] == 1)
        sb.DrawString(font, "Equip", new Vector2(laserThumbDest.X + laserThumbDest.Width + 10, laserThumbDest.Y + GlobalDefs.fontHeight), Color.Orange);
      else if (showEquips[1] == 0)
        sb.DrawString(font, "Equipped", new Vector2(laserThumbDest.X + laserThumbDest.Width + 10, laserThumbDest.Y + GlobalDefs.fontHeight), Color.White);

      if (showEquips[2] == 1)
        sb.DrawString(font, "Equip", new Vector2(missileThumbDest.X + missileThumbDest.Width + 10, missileThumbDest.Y + GlobalDefs.fontHeight), Color.Orange);
      else if (showEquips[2] == 0)
        sb.DrawString(font, "Equipped", new Vector2(missileThumbDest.X + missileThumbDest.Width + 10, missileThumbDest.Y + GlobalDefs.fontHeight), Color.White);

      if (showBuys[0])
        sb.DrawString(font, "Buy", new Vector2(gunThumbDest.X + gunThumbDest.Width + 10, gunThumbDest.Y + GlobalDefs.fontHeight * 2), Color.Green);
      if (showBuys[1])
        sb.DrawString(font, "Buy", new Vector2(laserThumbDest.X + laserThumbDest.Width + 10, laserThumbDest.Y + GlobalDefs.fontHeight * 2), Color.Green);
      if (showBuys[2])
        sb.DrawString(font, "Buy", new Vector2(missileThumbDest.X + missileThumbDest.Width + 10, missileThumbDest.Y + GlobalDefs.fontHeight * 2), Color.Green);
    }

    /// <summary>
    /// The label is placed to end just left of the first swatch. Since colorLocation[0].X is 50
    /// plus the label width, subtracting that width and the 10-pixel half swatch puts the label at
    /// x 40 inside the menu, vertically centred on the swatch row. Swatches are drawn by their
    /// centres using whiteRectangleOrigin.
    /// </summary>
    private void DrawShipsSubMenu(SpriteBatch sb)
    {
      // draw the colors menu
      sb.DrawString(font, "Color:  ", new Vector2(colorLocation[0].X - font.MeasureString("Color:  ").X - whiteRectangleOrigin.X + shopMenuDestination.Location.X, colorLocation[0].Y + shopMenuDestination.Location.Y - GlobalDefs.fontHeight / 2), Color.White);
      sb.Draw(whiteTexture, new Vector2(colorLocation[0].X + shopMenuDestination.Location.X, colorLocation[0].Y + shopMenuDestination.Location.Y), whiteRectangleSource, Color.Red, 0.0f, whiteRectangleOrigin, 1.0f, SpriteEffects.None, 0);
      sb.Draw(whiteTexture, new Vector2(colorLocation[1].X + shopMenuDestination.Location.X, colorLocation[1].Y + shopMenuDestination.Location.Y), whiteRectangleSource, Color.Blue, 0.0f, whiteRectangleOrigin, 1.0f, SpriteEffects.None, 0);
      sb.Draw(whiteTexture, new Vector2(colorLocation[2].X + shopMenuDestination.Location.X, colorLocation[2].Y + shopMenuDestination.Location.Y), whiteRectangleSource, Color.Green, 0.0f, whiteRectangleOrigin, 1.0f, SpriteEffects.None, 0);
      sb.Draw(whiteTexture, new Vector2(colorLocation[3].X + shopMenuDestination.Location.X, colorLocation[3].Y + shopMenuDestination.Location.Y), whiteRectangleSource, Color.Gold, 0.0f, whiteRectangleOrigin, 1.0f, SpriteEffects.None, 0);
      sb.Draw(whiteTexture, new Vector2(colorLocation[4].X + shopMenuDestination.Location.X, colorLocation[4].Y + shopMenuDestination.Location.Y), whiteRectangleSource, Color.Purple, 0.0f, whiteRectangleOrigin, 1.0f, SpriteEffects.None, 0);
      // The Current label starts 50 pixels right of the purple swatch's centre, and its swatch
      // centre sits 60 pixels plus the label's width right of that centre.
      sb.DrawString(font, "Current: ", new Vector2(colorLocation[4].X + 60.0f - whiteRectangleOrigin.X + shopMenuDestination.Location.X, colorLocation[4].Y + shopMenuDestination.Location.Y - GlobalDefs.fontHeight / 2), Color.White);
      sb.Draw(whiteTexture, new Vector2(colorLocation[4].X + 60.0f + font.MeasureString("Current: ").X + shopMenuDestination.Location.X, colorLocation[4].Y + shopMenuDestination.Location.Y), whiteRectangleSource, currentColor, 0.0f, whiteRectangleOrigin, 1.0f, SpriteEffects.None, 0);

      // draw ships
      // robin    
      sb.Draw(robinThumb, robinThumbDest, currentColor);
      // Each ship body is tinted with the chosen colour, and its outline is drawn untinted on top.
      // The Robin shows Purchased when HasRobin is set but has no price line, unlike the other
      // three ships.
      sb.Draw(robinThumOutline, robinThumbDest, Color.White);
      if ((bool)dataDictionary[TData.HasRobin])
      {
        sb.DrawString(font, "Purchased", new Vector2(robinThumbDest.X + robinThumbDest.Width + 20, robinThumbDest.Y + 5), Color.White);
      }
      if ((ShipTypes)dataDictionary[TData.CurrentShip] == ShipTypes.Robin)
      {
        sb.DrawString(font, "Selected", new Vector2(robinThumbDest.X + robinThumbDest.Width + 20, robinThumbDest.Y + 5 + GlobalDefs.fontHeight + 5), Color.White);
      }

      // sparrow 
      sb.Draw(sparrowThumb, sparrowThumbDest, currentColor);
      sb.Draw(sparrowThumbOutline, sparrowThumbDest, Color.White);
      if ((bool)dataDictionary[TData.HasSparrow])
      {
        sb.DrawString(font, "Purchased", new Vector2(sparrowThumbDest.X + sparrowThumbDest.Width + 20, sparrowThumbDest.Y + 5), Color.White);
      }
      else
      {
        // An unowned ship shows its price where Purchased would be, and Selected goes one line
        // below either one.
        sb.DrawString(font, "Price: " + GlobalDefs.SparrowPrice.ToString("##,#"), new Vector2(sparrowThumbDest.X + sparrowThumbDest.Width + 20, sparrowThumbDest.Y + 5), Color.White);
      }

      if ((ShipTypes)dataDictionary[TData.CurrentShip] == ShipTypes.Sparrow)
      {
        sb.DrawString(font, "Selected", new Vector2(sparrowThumbDest.X + sparrowThumbDest.Width + 20, sparrowThumbDest.Y + 5 + GlobalDefs.fontHeight + 5), Color.White);
      }
      // hawk
      sb.Draw(hawkThumb, hawkThumbDest, currentColor);
      sb.Draw(hawkThumbOutline, hawkThumbDest, Color.White);
      if ((bool)dataDictionary[TData.HasHawk])
      {
        sb.DrawString(font, "Purchased", new Vector2(hawkThumbDest.X + hawkThumbDest.Width + 20, hawkThumbDest.Y + 5), Color.White);
      }
      else
      {
        sb.DrawString(font, "Price: " + GlobalDefs.HawkPrice.ToString("##,#"), new Vector2(hawkThumbDest.X + hawkThumbDest.Width + 20, hawkThumbDest.Y + 5), Color.White);
      }
      if ((ShipTypes)dataDictionary[TData.CurrentShip] == ShipTypes.Hawk)
      {
        sb.DrawString(font, "Selected", new Vector2(hawkThumbDest.X + hawkThumbDest.Width + 20, hawkThumbDest.Y + 5 + GlobalDefs.fontHeight + 5), Color.White);
      }

      // kestrel
      sb.Draw(kestrelThumb, kestrelThumbDest, currentColor);
      sb.Draw(kestrelThumbOutline, kestrelThumbDest, Color.White);
      if ((bool)dataDictionary[TData.HasKestrel])
      {
        sb.DrawString(font, "Purchased", new Vector2(kestrelThumbDest.X + kestrelThumbDest.Width + 20, kestrelThumbDest.Y + 5), Color.White);
      }
      else
      {
        sb.DrawString(font, "Price: " + GlobalDefs.KestrelPrice.ToString("##,#"), new Vector2(kestrelThumbDest.X + kestrelThumbDest.Width + 20, kestrelThumbDest.Y + 5), Color.White);
      }
      if ((ShipTypes)dataDictionary[TData.CurrentShip] == ShipTypes.Kestrel)
      {
        sb.DrawString(font, "Selected", new Vector2(kestrelThumbDest.X + kestrelThumbDest.Width + 20, kestrelThumbDest.Y + 5 + GlobalDefs.fontHeight + 5), Color.White);
      }
    }
  }
}
