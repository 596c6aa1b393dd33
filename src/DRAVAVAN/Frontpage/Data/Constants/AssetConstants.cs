/*
 * Holds the names of asset libraries and of the files inside them, as compile-time string
 * constants. Each LIBRARY_ constant holds a library name that begins with "Library" and has no
 * extension, and the constants after it name files ending in ".wav" or ".prefab". Most UI asset
 * libraries are followed by one sprite lookup prefab whose name is the library name without
 * "Library", plus "_KUSpriteLookup.prefab". The audio and processed-prefab libraries instead list
 * many separate files. Nothing here is computed, and every value is a plain literal.
 */
namespace DRAVAVAN.Frontpage.Data.Constants
{
  /// <summary>
  /// Every member is a const, so C# copies each value into the code that reads it at compile time,
  /// and a changed value reaches other assemblies only after they are rebuilt.
  /// </summary>
  public static class AssetConstants
  {
    // LIBRARY_ARTICLE_CONTENT_UIASSETS
    public const string LIBRARY_ARTICLE_CONTENT_UIASSETS = "LibraryArticleContentUIAssets";

    /// <summary>
    /// Built from its library name by the pairing pattern: "LibraryArticleContentUIAssets" loses
    /// "Library" and gains "_KUSpriteLookup.prefab", giving
    /// "ArticleContentUIAssets_KUSpriteLookup.prefab".
    /// </summary>
    public const string ARTICLE_CONTENT_UIASSETS_KUSPRITE_LOOKUP_PREFAB = "ArticleContentUIAssets_KUSpriteLookup.prefab";

    // LIBRARY_AUDIO
    public const string LIBRARY_AUDIO = "LibraryAudio";

    /// <summary>
    /// First of four numbered bleep files, 1 to 4. Unlike the library names, each audio value keeps
    /// its ".wav" extension, so a name written without it is a different string.
    /// </summary>
    public const string BUTTON_SELECT_CLICK_BLEEP_BEEP_1_WAV = "button-select-click-bleep-beep-1.wav";

    public const string BUTTON_SELECT_CLICK_BLEEP_BEEP_2_WAV = "button-select-click-bleep-beep-2.wav";

    public const string BUTTON_SELECT_CLICK_BLEEP_BEEP_3_WAV = "button-select-click-bleep-beep-3.wav";

    public const string BUTTON_SELECT_CLICK_BLEEP_BEEP_4_WAV = "button-select-click-bleep-beep-4.wav";

    /// <summary>
    /// The audio file names mix kebab-case, camelCase and snake_case, but the constant names turn
    /// all of them into upper snake case, so the exact value can't be rebuilt from the constant
    /// name.
    /// </summary>
    public const string COLLECTING_MAGIC_COINS_WAV = "collecting-magic-coins.wav";

    public const string DESELECT_WAV = "deselect.wav";

    public const string ETHEREAL_WIN_WAV = "ethereal-win.wav";

    public const string GAME_WIN_WAV = "game-win.wav";

    /// <summary>
    /// GENERIC_BUTTON_CLICK_WAV shows the mismatch: it holds the camelCase
    /// "genericButtonClick.wav", not a hyphenated name.
    /// </summary>
    public const string GENERIC_BUTTON_CLICK_WAV = "genericButtonClick.wav";

    public const string HAPPY_ROBOT_PING_WAV = "happyRobotPing.wav";

    public const string HARP_WIN_WAV = "harp-win.wav";

    /// <summary>
    /// The two one-second scratch files differ only in the trailing capital A or B, and "Sec" keeps
    /// its capital S.
    /// </summary>
    public const string HUMAN_SCRATCH_1_SEC_A_WAV = "human-scratch-1-Sec-A.wav";

    public const string HUMAN_SCRATCH_1_SEC_B_WAV = "human-scratch-1-Sec-B.wav";

    /// <summary>
    /// Each partial scratch file pairs a count word with a capital letter: double E, single C,
    /// single D and triple F. The constant names keep the same word and letter.
    /// </summary>
    public const string HUMAN_SCRATCH_PARTIAL_DOUBLE_E_WAV = "human-scratch-partial-double-E.wav";

    public const string HUMAN_SCRATCH_PARTIAL_SINGLE_C_WAV = "human-scratch-partial-single-C.wav";

    public const string HUMAN_SCRATCH_PARTIAL_SINGLE_D_WAV = "human-scratch-partial-single-D.wav";

    public const string HUMAN_SCRATCH_PARTIAL_TRIPLE_F_WAV = "human-scratch-partial-triple-F.wav";

    public const string MAGIC_CHIME_BUTTON_WAV = "magic-chime-button.wav";

    /// <summary>
    /// The value is one lowercase word, "multimediachime", with no separator, although the chime
    /// file just above uses hyphens.
    /// </summary>
    public const string MULTIMEDIACHIME_WAV = "multimediachime.wav";

    public const string POP_DING_NOTIFICATION_WAV = "pop-ding-notification.wav";

    /// <summary>
    /// Only numbers 10 and 32 of this click series are declared.
    /// </summary>
    public const string POSITIVE_CLICK_BUTTON_10_WAV = "positive_click_button_10.wav";

    public const string POSITIVE_CLICK_BUTTON_32_WAV = "positive_click_button_32.wav";

    /// <summary>
    /// The chimes form a grid of sets 1 to 4, each with chimes a, b and c, which gives 4 × 3 = 12
    /// constants. PRESS_YOUR_LUCK_N_CHIME_X_WAV holds "press_your_luck_N_chime_x.wav" with a
    /// lowercase letter, so set 3 chime B is "press_your_luck_3_chime_b.wav".
    /// </summary>
    public const string PRESS_YOUR_LUCK_1_CHIME_A_WAV = "press_your_luck_1_chime_a.wav";

    public const string PRESS_YOUR_LUCK_1_CHIME_B_WAV = "press_your_luck_1_chime_b.wav";

    public const string PRESS_YOUR_LUCK_1_CHIME_C_WAV = "press_your_luck_1_chime_c.wav";

    public const string PRESS_YOUR_LUCK_2_CHIME_A_WAV = "press_your_luck_2_chime_a.wav";

    public const string PRESS_YOUR_LUCK_2_CHIME_B_WAV = "press_your_luck_2_chime_b.wav";

    public const string PRESS_YOUR_LUCK_2_CHIME_C_WAV = "press_your_luck_2_chime_c.wav";

    public const string PRESS_YOUR_LUCK_3_CHIME_A_WAV = "press_your_luck_3_chime_a.wav";

    public const string PRESS_YOUR_LUCK_3_CHIME_B_WAV = "press_your_luck_3_chime_b.wav";

    public const string PRESS_YOUR_LUCK_3_CHIME_C_WAV = "press_your_luck_3_chime_c.wav";

    public const string PRESS_YOUR_LUCK_4_CHIME_A_WAV = "press_your_luck_4_chime_a.wav";

    public const string PRESS_YOUR_LUCK_4_CHIME_B_WAV = "press_your_luck_4_chime_b.wav";

    public const string PRESS_YOUR_LUCK_4_CHIME_C_WAV = "press_your_luck_4_chime_c.wav";

    /// <summary>
    /// The game-loop file follows the snake_case style of the chimes but has no set number or
    /// letter.
    /// </summary>
    public const string PRESS_YOUR_LUCK_GAME_LOOP_WAV = "press_your_luck_game_loop.wav";

    /// <summary>
    /// The reveal numbers are padded to two digits ("01", "02"), unlike the single-digit chime and
    /// win numbers.
    /// </summary>
    public const string PRESS_YOUR_LUCK_REVEAL_01_WAV = "press_your_luck_reveal_01.wav";

    public const string PRESS_YOUR_LUCK_REVEAL_02_WAV = "press_your_luck_reveal_02.wav";

    /// <summary>
    /// The spin letters are uppercase in the value ("prize_wheel_spin_A.wav"), while the chime
    /// letters above are lowercase, so the case has to be copied exactly.
    /// </summary>
    public const string PRIZE_WHEEL_SPIN_A_WAV = "prize_wheel_spin_A.wav";

    public const string PRIZE_WHEEL_SPIN_B_WAV = "prize_wheel_spin_B.wav";

    public const string PRIZE_WHEEL_SPIN_C_WAV = "prize_wheel_spin_C.wav";

    /// <summary>
    /// Five win files, numbered 1 to 5 without padding.
    /// </summary>
    public const string PRIZE_WHEEL_WIN_1_WAV = "prize_wheel_win_1.wav";

    public const string PRIZE_WHEEL_WIN_2_WAV = "prize_wheel_win_2.wav";

    public const string PRIZE_WHEEL_WIN_3_WAV = "prize_wheel_win_3.wav";

    public const string PRIZE_WHEEL_WIN_4_WAV = "prize_wheel_win_4.wav";

    public const string PRIZE_WHEEL_WIN_5_WAV = "prize_wheel_win_5.wav";

    /// <summary>
    /// Another camelCase value among the snake_case and kebab-case names.
    /// </summary>
    public const string PULL_TO_REFRESH_WAV = "pullToRefresh.wav";

    public const string SELECT_WAV = "select.wav";

    public const string TREASURE_PICK_WAV = "treasure-pick.wav";

    // LIBRARY_BGUIASSETS
    public const string LIBRARY_BGUIASSETS = "LibraryBGUIAssets";

    /// <summary>
    /// The pairing pattern with a short name: "LibraryBGUIAssets" becomes
    /// "BGUIAssets_KUSpriteLookup.prefab", and "BG" stays uppercase.
    /// </summary>
    public const string BGUIASSETS_KUSPRITE_LOOKUP_PREFAB = "BGUIAssets_KUSpriteLookup.prefab";

    // LIBRARY_CATEGORY_SELECT_UIASSETS
    public const string LIBRARY_CATEGORY_SELECT_UIASSETS = "LibraryCategorySelectUIAssets";

    public const string CATEGORY_SELECT_UIASSETS_KUSPRITE_LOOKUP_PREFAB = "CategorySelectUIAssets_KUSpriteLookup.prefab";

    // LIBRARY_COMMON2UIASSETS
    public const string LIBRARY_COMMON2UIASSETS = "LibraryCommon2UIAssets";

    /// <summary>
    /// This is a different library from LIBRARY_COMMON_UIASSETS below. The two values differ only
    /// by the digit 2 ("LibraryCommon2UIAssets" and "LibraryCommonUIAssets"), and each has its own
    /// lookup prefab.
    /// </summary>
    public const string COMMON2UIASSETS_KUSPRITE_LOOKUP_PREFAB = "Common2UIAssets_KUSpriteLookup.prefab";

    // LIBRARY_COMMON_UIASSETS
    public const string LIBRARY_COMMON_UIASSETS = "LibraryCommonUIAssets";

    public const string COMMON_UIASSETS_KUSPRITE_LOOKUP_PREFAB = "CommonUIAssets_KUSpriteLookup.prefab";

    // LIBRARY_DAILY_BONUS_UIASSETS
    public const string LIBRARY_DAILY_BONUS_UIASSETS = "LibraryDailyBonusUIAssets";

    public const string DAILY_BONUS_UIASSETS_KUSPRITE_LOOKUP_PREFAB = "DailyBonusUIAssets_KUSpriteLookup.prefab";

    // LIBRARY_GENERIC_MODAL_UIASSETS
    public const string LIBRARY_GENERIC_MODAL_UIASSETS = "LibraryGenericModalUIAssets";

    public const string GENERIC_MODAL_UIASSETS_KUSPRITE_LOOKUP_PREFAB = "GenericModalUIAssets_KUSpriteLookup.prefab";

    // LIBRARY_HOROSCOPE_UIASSETS
    public const string LIBRARY_HOROSCOPE_UIASSETS = "LibraryHoroscopeUIAssets";

    public const string HOROSCOPE_UIASSETS_KUSPRITE_LOOKUP_PREFAB = "HoroscopeUIAssets_KUSpriteLookup.prefab";

    // LIBRARY_OUTBRAIN_UIASSETS
    public const string LIBRARY_OUTBRAIN_UIASSETS = "LibraryOutbrainUIAssets";

    public const string OUTBRAIN_UIASSETS_KUSPRITE_LOOKUP_PREFAB = "OutbrainUIAssets_KUSpriteLookup.prefab";

    // LIBRARY_PCHREWARDS_UIASSETS
    public const string LIBRARY_PCHREWARDS_UIASSETS = "LibraryDRAVAVANRewardsUIAssets";

    /// <summary>
    /// The constant names say PCHREWARDS while the strings say DRAVAVANRewards; the string is what
    /// the load uses.
    /// </summary>
    public const string PCHREWARDS_UIASSETS_KUSPRITE_LOOKUP_PREFAB = "DRAVAVANRewardsUIAssets_KUSpriteLookup.prefab";

    // LIBRARY_PRELOADER_ASSETS
    public const string LIBRARY_PRELOADER_ASSETS = "LibraryPreloaderAssets";

    // LIBRARY_PRESS_YOUR_LUCK_UIASSETS
    public const string LIBRARY_PRESS_YOUR_LUCK_UIASSETS = "LibraryPressYourLuckUIAssets";

    /// <summary>
    /// LIBRARY_PRELOADER_ASSETS, declared just above, has no lookup prefab constant in this class.
    /// The pairing resumes here with "PressYourLuckUIAssets_KUSpriteLookup.prefab".
    /// </summary>
    public const string PRESS_YOUR_LUCK_UIASSETS_KUSPRITE_LOOKUP_PREFAB = "PressYourLuckUIAssets_KUSpriteLookup.prefab";

    // LIBRARY_PRIZE_WHEEL_BGUIASSETS
    public const string LIBRARY_PRIZE_WHEEL_BGUIASSETS = "LibraryPrizeWheelBGUIAssets";

    /// <summary>
    /// The prize-wheel background library and the prize-wheel UI library below have separate
    /// values, "LibraryPrizeWheelBGUIAssets" and "LibraryPrizeWheelUIAssets", and each has its own
    /// lookup.
    /// </summary>
    public const string PRIZE_WHEEL_BGUIASSETS_KUSPRITE_LOOKUP_PREFAB = "PrizeWheelBGUIAssets_KUSpriteLookup.prefab";

    // LIBRARY_PRIZE_WHEEL_UIASSETS
    public const string LIBRARY_PRIZE_WHEEL_UIASSETS = "LibraryPrizeWheelUIAssets";

    public const string PRIZE_WHEEL_UIASSETS_KUSPRITE_LOOKUP_PREFAB = "PrizeWheelUIAssets_KUSpriteLookup.prefab";

    // LIBRARY_PROCESSED_PREFABS
    public const string LIBRARY_PROCESSED_PREFABS = "LibraryProcessedPrefabs";

    // LIBRARY_PROCESSED_PREFABS - PROCESSED PREFABS
    public const string AD_NODE_PREFAB = "AdNode.prefab";

    /// <summary>
    /// From the processed-prefabs header down to the next library header, every constant is a
    /// single ".prefab" file name, and none has a sprite lookup of its own.
    /// </summary>
    public const string ARTICLE_CELL_GALLERY_PREFAB = "ArticleCellGallery.prefab";

    /// <summary>
    /// The value and the constant name both spell "Gallary", while ARTICLE_CELL_GALLERY_PREFAB just
    /// above spells "Gallery". A name typed with the other spelling is a different string.
    /// </summary>
    public const string ARTICLE_GALLARY_FULL_CELL_PREFAB = "ArticleGallaryFullCell.prefab";

    public const string ARTICLE_NODE_PREFAB = "ArticleNode.prefab";

    public const string ARTICLE_PANEL_ADD_CATEGORY_PREFAB = "ArticlePanelAddCategory.prefab";

    public const string ARTICLE_PANEL_GALLERY_PREFAB = "ArticlePanelGallery.prefab";

    public const string ARTICLE_PANEL_HEADER_PREFAB = "ArticlePanelHeader.prefab";

    public const string ARTICLE_PANEL_NEXT_CONTENT_PREFAB = "ArticlePanelNextContent.prefab";

    public const string ARTICLE_PANEL_TEXT_PREFAB = "ArticlePanelText.prefab";

    public const string ARTICLE_PANEL_TEXT_RESIZER_PREFAB = "ArticlePanelTextResizer.prefab";

    public const string ARTICLE_PREVIEW_CELL_LARGE_PREFAB = "ArticlePreviewCellLarge.prefab";

    public const string ARTICLE_PREVIEW_CELL_SMALL_PREFAB = "ArticlePreviewCellSmall.prefab";

    /// <summary>
    /// BLOCKER_GENERIC_PREFAB and GAME_BLOCKER_PREFAB below name two different files.
    /// </summary>
    public const string BLOCKER_GENERIC_PREFAB = "BlockerGeneric.prefab";

    public const string BONUS_GAME_PATH_PROMPT_PREFAB = "BonusGamePathPrompt.prefab";

    public const string CAMERA_TOKEN_PARTICLES_PREFAB = "CameraTokenParticles.prefab";

    public const string CATEGORY_CELL_PREFAB = "CategoryCell.prefab";

    public const string CATEGORY_SELECT_CELL_PREFAB = "CategorySelectCell.prefab";

    public const string CATEGORY_SELECT_PANEL_CATEGORY_LIST_PREFAB = "CategorySelectPanelCategoryList.prefab";

    public const string CATEGORY_SELECT_PANEL_RECOMMENDED_PREFAB = "CategorySelectPanelRecommended.prefab";

    public const string CATEGORY_SELECT_PANEL_SUB_CATEGORY_LIST_PREFAB = "CategorySelectPanelSubCategoryList.prefab";

    public const string CELEBRITY_CELL_PREFAB = "CelebrityCell.prefab";

    public const string CLAIM_REWARD_BTN_PREFAB = "ClaimRewardBtn.prefab";

    public const string CONDITIONS_CELL_PREFAB = "ConditionsCell.prefab";

    public const string CONTENT_BTN_MEDIUM_PREFAB = "ContentBtnMedium.prefab";

    public const string CONTENT_BTN_SMALL_PREFAB = "ContentBtnSmall.prefab";

    public const string DAILY_CHECKLIST_MENU_RIGHT_PREFAB = "DailyChecklistMenuRight.prefab";

    public const string DAILY_FORECAST_CELL_PREFAB = "DailyForecastCell.prefab";

    public const string DIVIDER_PREFAB = "Divider.prefab";

    public const string DROPDOWN_PREFAB = "Dropdown.prefab";

    /// <summary>
    /// ERROR_GENERIC_PREFAB ("ErrorGeneric.prefab") and GENERIC_ERROR_PREFAB
    /// ("GenericError.prefab") are distinct values that differ only in word order, so choosing
    /// between them changes which file is named.
    /// </summary>
    public const string ERROR_GENERIC_PREFAB = "ErrorGeneric.prefab";

    public const string GAME_BLOCKER_PREFAB = "GameBlocker.prefab";

    public const string GAME_CONTEST_ENTRY_PREFAB = "GameContestEntry.prefab";

    public const string GAME_PRESS_YOUR_LUCK_PREFAB = "GamePressYourLuck.prefab";

    public const string GAME_PRIZE_WHEEL_PREFAB = "GamePrizeWheel.prefab";

    public const string GAME_SCRATCH_CARD_PREFAB = "GameScratchCard.prefab";

    public const string GAME_WIN_PROMPT_PREFAB = "GameWinPrompt.prefab";

    public const string GENERIC_ERROR_PREFAB = "GenericError.prefab";

    public const string GENERIC_INPUT_FIELD_PREFAB = "GenericInputField.prefab";

    public const string GENERIC_OR_PREFAB = "GenericOR.prefab";

    public const string GENERIC_PANEL_ADVERTISEMENT_PREFAB = "GenericPanelAdvertisement.prefab";

    public const string GENERIC_PANEL_CLAIM_REWARD_PREFAB = "GenericPanelClaimReward.prefab";

    public const string GENERIC_PANEL_RELATED_SEARCH_PREFAB = "GenericPanelRelatedSearch.prefab";

    public const string HEADER_PANEL_PREFAB = "HeaderPanel.prefab";

    /// <summary>
    /// The three home tile prefabs spell "Catagory" in both name and value, unlike the "Category"
    /// prefabs above.
    /// </summary>
    public const string HOME_ADD_CATAGORY_TILE_PREFAB = "HomeAddCatagoryTile.prefab";

    public const string HOME_BREAKING_NEWS_PANEL_PREFAB = "HomeBreakingNewsPanel.prefab";

    public const string HOME_CELL_CATAGORY_TILE_PREFAB = "HomeCellCatagoryTile.prefab";

    public const string HOME_CELL_FEATURES_PREFAB = "HomeCellFeatures.prefab";

    public const string HOME_CELL_TRENDING_NOW_PREFAB = "HomeCellTrendingNow.prefab";

    public const string HOME_CELL_WEATHER_PREFAB = "HomeCellWeather.prefab";

    public const string HOME_OUTBRAIN_TRENDING_NOW_PREFAB = "HomeOutbrainTrendingNow.prefab";

    public const string HOME_PANEL_CATAGORY_TILE_PREFAB = "HomePanelCatagoryTile.prefab";

    public const string HOME_PANEL_FEATURES_PREFAB = "HomePanelFeatures.prefab";

    public const string HOME_PANEL_SEARCH_PREFAB = "HomePanelSearch.prefab";

    public const string HOME_PANEL_TRENDING_NOW_PREFAB = "HomePanelTrendingNow.prefab";

    /// <summary>
    /// This value extends "HomePanelTrendingNow" with "PaginationDot", so it names a separate file
    /// from HOME_PANEL_TRENDING_NOW_PREFAB.
    /// </summary>
    public const string HOME_PANEL_TRENDING_NOW_PAGINATION_DOT_PREFAB = "HomePanelTrendingNowPaginationDot.prefab";

    public const string HOME_PANEL_WEATHER_PREFAB = "HomePanelWeather.prefab";

    public const string HOME_SEARCH_TERM_CELL_PREFAB = "HomeSearchTermCell.prefab";

    /// <summary>
    /// Spelled "Horiscope" in both name and value, while the horoscope constants that follow use
    /// "Horoscope".
    /// </summary>
    public const string HORISCOPE_CELL_PREFAB = "HoriscopeCell.prefab";

    public const string HOROSCOPE_CELL_CELEBRITY_PREFAB = "HoroscopeCellCelebrity.prefab";

    public const string HOROSCOPE_PANEL_ASTROLOGY_SUMMARY_PREFAB = "HoroscopePanelAstrologySummary.prefab";

    public const string HOROSCOPE_PANEL_CELEBRITY_PREFAB = "HoroscopePanelCelebrity.prefab";

    public const string HOROSCOPE_PANEL_CHOOSE_SIGN_PREFAB = "HoroscopePanelChooseSign.prefab";

    public const string HOROSCOPE_PANEL_DATE_PREFAB = "HoroscopePanelDate.prefab";

    /// <summary>
    /// The HUD values keep "HUD" as a capitalized prefix ("HUDBottom"), and the constant names join
    /// the words with no underscore.
    /// </summary>
    public const string HUDBOTTOM_PREFAB = "HUDBottom.prefab";

    public const string HUDREWARD_PREFAB = "HUDReward.prefab";

    public const string HUDTOP_PREFAB = "HUDTop.prefab";

    public const string LIST_SELECT_CELL_PREFAB = "ListSelectCell.prefab";

    /// <summary>
    /// Seven loader prefabs follow, from LOADER_ARC_PREFAB to LOADER_SPINNER_PREFAB.
    /// LOADER_BALL_FUSSION_PREFAB holds "LoaderBallFussion.prefab", with a double s.
    /// </summary>
    public const string LOADER_ARC_PREFAB = "LoaderArc.prefab";

    public const string LOADER_BALL_FALL_PREFAB = "LoaderBallFall.prefab";

    public const string LOADER_BALL_FUSSION_PREFAB = "LoaderBallFussion.prefab";

    public const string LOADER_BALL_PULSE_PREFAB = "LoaderBallPulse.prefab";

    public const string LOADER_BALL_PULSE_SYNC_PREFAB = "LoaderBallPulseSync.prefab";

    public const string LOADER_DUAL_ARC_PREFAB = "LoaderDualArc.prefab";

    public const string LOADER_SPINNER_PREFAB = "LoaderSpinner.prefab";

    public const string LOGIN_USER_PROMPT_PREFAB = "LoginUserPrompt.prefab";

    /// <summary>
    /// LOTTERY_RESULT_NUMBER_PREFAB uses the singular "Result", while the other lottery prefabs use
    /// "Results".
    /// </summary>
    public const string LOTTERY_RESULT_NUMBER_PREFAB = "LotteryResultNumber.prefab";

    public const string LOTTERY_RESULTS_CELL_PREFAB = "LotteryResultsCell.prefab";

    public const string LOTTERY_RESULTS_LOTTO_NAME_CELL_PREFAB = "LotteryResultsLottoNameCell.prefab";

    public const string LOTTERY_RESULTS_PANEL_PREFAB = "LotteryResultsPanel.prefab";

    public const string LOTTERY_RESULTS_PANEL_LOTTO_TYPE_PREFAB = "LotteryResultsPanelLottoType.prefab";

    public const string MODAL_ARTICLE_GALLERY_PREFAB = "ModalArticleGallery.prefab";

    public const string MODAL_INPUT_PREFAB = "ModalInput.prefab";

    public const string MODAL_LIST_SELECT_PREFAB = "ModalListSelect.prefab";

    public const string MODAL_SEARCH_PREFAB = "ModalSearch.prefab";

    public const string MODAL_TOKEN_INFO_PREFAB = "ModalTokenInfo.prefab";

    public const string MY_ACCOUNT_CELL_PREFAB = "MyAccountCell.prefab";

    public const string NAVIGATION_CELL_PREFAB = "NavigationCell.prefab";

    public const string OUTBRAIN_AD_PANEL_PREFAB = "OutbrainAdPanel.prefab";

    public const string OUTBRAIN_ARTICLE_PREVIEW_CELL_LARGE_PREFAB = "OutbrainArticlePreviewCellLarge.prefab";

    public const string OUTBRAIN_ARTICLE_PREVIEW_CELL_SMALL_PREFAB = "OutbrainArticlePreviewCellSmall.prefab";

    /// <summary>
    /// The constant keeps the DRAVAVAN prefix while the file name uses DRAVAVAN.
    /// </summary>
    public const string PCHSIGN_IN_PANEL_PREFAB = "DRAVAVANSignInPanel.prefab";

    public const string PRESS_YOUR_LUCK_CELL_PREFAB = "PressYourLuckCell.prefab";

    public const string PRIZE_WHEEL_CELL_PREFAB = "PrizeWheelCell.prefab";

    public const string PROMPT_DAILY_BONUS_PREFAB = "PromptDailyBonus.prefab";

    /// <summary>
    /// As with the rewards lookup prefab, the constant name reads PCHREWARDS while the value is
    /// "PromptDRAVAVANRewards.prefab".
    /// </summary>
    public const string PROMPT_PCHREWARDS_PREFAB = "PromptDRAVAVANRewards.prefab";

    public const string REGISTER_WEBVIEW_USER_PROMPT_PREFAB = "RegisterWebviewUserPrompt.prefab";

    public const string SCRATCH_CARD_CELL_PREFAB = "ScratchCardCell.prefab";

    /// <summary>
    /// The value "Scrollbar" has a lowercase b, while SCROLL_VIEW_PREFAB's "ScrollView" capitalizes
    /// the V.
    /// </summary>
    public const string SCROLLBAR_PREFAB = "Scrollbar.prefab";

    public const string SCROLL_VIEW_PREFAB = "ScrollView.prefab";

    public const string SEARCH_TOPIC_CELL_PREFAB = "SearchTopicCell.prefab";

    public const string SEARCH_WEB_VIEW_PREFAB = "SearchWebView.prefab";

    public const string SIDE_MENU_LEFT_PREFAB = "SideMenuLeft.prefab";

    public const string SUB_CATEGORY_SELECT_CELL_PREFAB = "SubCategorySelectCell.prefab";

    public const string TUTORIAL_SEQUENCE_PREFAB = "TutorialSequence.prefab";

    public const string UPPER_PROMPT_LEVEL_UP_PREFAB = "UpperPromptLevelUp.prefab";

    public const string VIDEO_PREVIEW_CELL_LARGE_PREFAB = "VideoPreviewCellLarge.prefab";

    /// <summary>
    /// The values from here to VIEW_WEB_PREFAB all start with "View", matching the VIEW_ prefix of
    /// their constant names.
    /// </summary>
    public const string VIEW_ARTICLE_PREFAB = "ViewArticle.prefab";

    public const string VIEW_ARTICLE_SELECT_PREFAB = "ViewArticleSelect.prefab";

    public const string VIEW_CATEGORY_SELECT_PREFAB = "ViewCategorySelect.prefab";

    public const string VIEW_HOME_PREFAB = "ViewHome.prefab";

    public const string VIEW_HOROSCOPES_PREFAB = "ViewHoroscopes.prefab";

    public const string VIEW_INTRO_PREFAB = "ViewIntro.prefab";

    public const string VIEW_LOTTERY_RESULTS_PREFAB = "ViewLotteryResults.prefab";

    public const string VIEW_PRELOADER_PREFAB = "ViewPreloader.prefab";

    public const string VIEW_SETTINGS_PREFAB = "ViewSettings.prefab";

    public const string VIEW_USER_PROFILE_PREFAB = "ViewUserProfile.prefab";

    public const string VIEW_VIDEO_PREFAB = "ViewVideo.prefab";

    public const string VIEW_VIDEO_CATEGORY_SELECT_PREFAB = "ViewVideoCategorySelect.prefab";

    public const string VIEW_VIDEO_SELECT_PREFAB = "ViewVideoSelect.prefab";

    public const string VIEW_WEATHER_PREFAB = "ViewWeather.prefab";

    public const string VIEW_WEB_PREFAB = "ViewWeb.prefab";

    public const string WEATHER_CELL_CONDITIONS_PREFAB = "WeatherCellConditions.prefab";

    public const string WEATHER_CELL_DAILY_FORECAST_PREFAB = "WeatherCellDailyForecast.prefab";

    public const string WEATHER_CELL_HOURLY_FORECAST_PREFAB = "WeatherCellHourlyForecast.prefab";

    public const string WEATHER_PANEL_CURRENT_CONDITION_DETAILS_PREFAB = "WeatherPanelCurrentConditionDetails.prefab";

    public const string WEATHER_PANEL_DAILY_FORECAST_PREFAB = "WeatherPanelDailyForecast.prefab";

    /// <summary>
    /// Spelled "Forcast" in both name and value, unlike the other weather forecast prefabs.
    /// </summary>
    public const string WEATHER_PANEL_FORCAST_PREFAB = "WeatherPanelForcast.prefab";

    public const string WEATHER_PANEL_HOURLY_FORECAST_PREFAB = "WeatherPanelHourlyForecast.prefab";

    /// <summary>
    /// The value repeats "Panel" ("WeatherPanelPanelCurrentConditions.prefab"), and the constant
    /// name repeats it too.
    /// </summary>
    public const string WEATHER_PANEL_PANEL_CURRENT_CONDITIONS_PREFAB = "WeatherPanelPanelCurrentConditions.prefab";

    public const string WEATHER_PANEL_RISE_SET_TIME_PREFAB = "WeatherPanelRiseSetTime.prefab";

    // LIBRARY_SCRATCH_CARD_ANIM_UIASSETS
    public const string LIBRARY_SCRATCH_CARD_ANIM_UIASSETS = "LibraryScratchCardAnimUIAssets";

    /// <summary>
    /// The animated scratch-card library and the plain scratch-card library below have separate
    /// values, each with its own lookup.
    /// </summary>
    public const string SCRATCH_CARD_ANIM_UIASSETS_KUSPRITE_LOOKUP_PREFAB = "ScratchCardAnimUIAssets_KUSpriteLookup.prefab";

    // LIBRARY_SCRATCH_CARD_UIASSETS
    public const string LIBRARY_SCRATCH_CARD_UIASSETS = "LibraryScratchCardUIAssets";

    public const string SCRATCH_CARD_UIASSETS_KUSPRITE_LOOKUP_PREFAB = "ScratchCardUIAssets_KUSpriteLookup.prefab";

    // LIBRARY_SEARCH_UIASSETS
    public const string LIBRARY_SEARCH_UIASSETS = "LibrarySearchUIAssets";

    public const string SEARCH_UIASSETS_KUSPRITE_LOOKUP_PREFAB = "SearchUIAssets_KUSpriteLookup.prefab";

    // LIBRARY_STARTUP_COMMON_ASSETS
    public const string LIBRARY_STARTUP_COMMON_ASSETS = "LibraryStartupCommonAssets";

    /// <summary>
    /// This breaks the pairing pattern. The library value "LibraryStartupCommonAssets" has no "UI",
    /// but this lookup is "StartupCommonUIAssets_KUSpriteLookup.prefab", so it can't be built by
    /// stripping "Library" from the library name.
    /// </summary>
    public const string STARTUP_COMMON_UIASSETS_KUSPRITE_LOOKUP_PREFAB = "StartupCommonUIAssets_KUSpriteLookup.prefab";

    // LIBRARY_TUTORIAL_UIASSETS
    public const string LIBRARY_TUTORIAL_UIASSETS = "LibraryTutorialUIAssets";

    public const string TUTORIAL_UIASSETS_KUSPRITE_LOOKUP_PREFAB = "TutorialUIAssets_KUSpriteLookup.prefab";

    // LIBRARY_USER_PROFILE_UIASSETS
    public const string LIBRARY_USER_PROFILE_UIASSETS = "LibraryUserProfileUIAssets";

    public const string USER_PROFILE_UIASSETS_KUSPRITE_LOOKUP_PREFAB = "UserProfileUIAssets_KUSpriteLookup.prefab";

    // LIBRARY_WEATHER_UIASSETS
    public const string LIBRARY_WEATHER_UIASSETS = "LibraryWeatherUIAssets";

    /// <summary>
    /// The last pairing: "LibraryWeatherUIAssets" gives "WeatherUIAssets_KUSpriteLookup.prefab".
    /// </summary>
    public const string WEATHER_UIASSETS_KUSPRITE_LOOKUP_PREFAB = "WeatherUIAssets_KUSpriteLookup.prefab";
  }
}
