/*
 * Holds app-wide settings in one class: identity strings, service keys and store and ad URLs as
 * compile-time constants, item counts and scene build indices as static readonly values, and one
 * mutable car type that any code can read or change.
 */
using System;
using UnityEngine;
using KGFUtils;
using KGFUtils.Settings;

public class Constants {

  public const String APP_NAME = "City Transport Simulator 3D";
  public const String PACKAGE_NAME = "com.vg.citytransportsimulator3d";
  public const String APP_VERSION = "1.0.0";
  public const int APP_VERSION_CODE = 1;
  public const String TRACKING_ID = "YOUR_TRACKING_ID";
  public const String SUPERSONIC_CODE = "YOUR_SUPERSONIC_APP_KEY";
  public const String FACEBOOK_URL = "https://www.facebook.com/ExampleStudio";
  public const String ADMOB_CODE = "YOUR_ADMOB_AD_UNIT_ID";
  public const String HOUSE_ADS_CODE = "YOUR_HOUSE_ADS_CODE";
  public const String HOUSE_ADS_URL = "http://ads.examplestudio.example/md.request.php?s=YOUR_HOUSE_ADS_CODE&o=YOUR_HOUSE_ADS_PUBLISHER_ID&rt=android_app&u=Mozilla&o2=null&t=0&connection_type=null&listads=&c.mraid=1&sdk=banner&u_wv=MozillaAndroid";
  public const int HOUSE_AD_ID = 128;
  /// <summary>
  /// The id in this store link repeats PACKAGE_NAME as a literal, so renaming the package means
  /// changing both.
  /// </summary>
  public const String ASK_FOR_RATINGS_URL = "market://details?id=com.vg.citytransportsimulator3d";
  public const string MORE_GAME_URL_MAIN = "market://search?q=pub:ExampleStudio";
  public const string MORE_GAMES_URL_BACKUP = "https://play.google.com/store/apps/developer?id=ExampleStudio";
  public const string INTERSTITIAL_HOUSE_AD_URL = "http://houseads.examplestudio.example/loadbanner.php";
  

  public static readonly int CARS_AVAILABLE_AMOUNT = 7;
  public static readonly int PAINT_AVAILABLE_AMOUNT = 10;
  /// <summary>
  /// These six counts have no initializer, so each stays at the default of 0.
  /// </summary>
  public static readonly int DECAL_AVAILABLE_AMOUNT;
  public static readonly int ROOF_ACCESORY_AMOUNT;
  public static readonly int WHEELS_AVAILABLE_AMOUNT;
  public static readonly int WHEELS_COLOR_AVAILABLE_AMOUNT;
  public static readonly int GLASS_AVAILABLE_AMOUNT;
  public static readonly int NEON_AVAILABLE_AMOUNT;

  public static readonly int INITIALIZATION_SCENE_NUMBER = 0;
  /// <summary>
  /// Menu, level selection, shop and customize all use index 1, so loading any of them loads the
  /// same scene.
  /// </summary>
  public static readonly int MENU_SCREEN_SCENE_NUMBER = 1;
  public static readonly int LEVEL_SELECTION_SCENE_NUMBER = 1;
  public static readonly int SHOP_SCENE_NUMBER = 1;
  public static readonly int GAME_LEVEL_1_SCENE_NUMBER = 2;
  public static readonly int CUSTOMIZE_MENU_SCENE_NUMBER = 1;
  public static readonly int LOADING_SCREEN_SCENE_NUMBER = 3;

  public static readonly bool USE_GOOGLE_SERVICES = false;

  /// <summary>
  /// Static but not readonly, so this is shared state that any code can change; it starts as Bus.
  /// </summary>
  public static CarType CURRENT_CAR_TYPE = CarType.Bus;

}
