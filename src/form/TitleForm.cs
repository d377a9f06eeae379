/*
 * Runs the title screen as a form. Init loads the title resources and restores volume from the
 * system save. It queues one character and two enemies to walk in, and copies the layout sprites
 * into 4096-scaled arrays that ProCloud and ProCloud2 scroll every Update. Update advances
 * processStep_ through fade-in (0), a 20-frame pause (1), a scroll with the walk-in (2), then the
 * interactive phase (3), where state_ switches between the main menu and the save-slot picker.
 * Draw renders whichever phase is current. Taps reach Update through SetTouchValue, which sets the
 * same fields the keys change.
 */
namespace form {
    using kairo.common.cfg;
    using kairo.unity.form;
    using kairo.unity.graph;
    using kairo.unity.io;
    using kairo.unity.surface;
    using kairo.unity.ui;
    using kairo.unity.util;
    using main;
    using market;
    using R.Library;
    using system;
    using system.billing;
    using system.form;
    using java.io;
    using java.lang;
    using java.util;
    using System;
    using Vector = java.util.Vector;
    using System.Collections.Generic;

    public class TitleForm : MyFormBase {
        private const int RESTITLE_SEB_ICON = 0;
        private const int RESTITLE_SEB_LAYOUT = 1;
        private const int RESTITLE_SEB_LOGO = 2;
        private const int RESTITLE_SEB_SELECT = 3;
        private const int RESTITLE_SEB_SKY = 4;
        private const int RESTITLE_SEB_AD_OFF = 5;
        private const int RESTITLE_IMG_SKY01 = 8;
        private const int RESTITLE_IMG_YOHAKU = 9;
        private const int STATE_MENU = 0;
        /// <summary>
        /// One row per state_ value (STATE_MENU, then STATE_SAVESLOT). Each pair holds the left and
        /// right indexes into AppData.softLabels_ that ChangeState applies.
        /// </summary>
        private static readonly int[][] softLabels_ = new int[][] { new int[] { 11, 2 }, new int[] { 0, 3 } };
        private const int STATE_SAVESLOT = 1;
        private int state_ = 0;
        private const int MENU_START = 0;
        private const int MENU_HIGH_SCORE = 1;
        private const int MENU_END = 2;
        private int selMenu_ = 0;
        /// <summary>
        /// Both entries are drawn as menu rows, and the up/down handling in Update wraps selMenu_
        /// modulo 2 to match this length.
        /// </summary>
        private static string[] menuList_ = new string[] { "スタート", kairo.common.cfg.Config.TRIAL_VERSION ? "正式版へ" : "ハイスコア" };
        private static long testTime_ = java.lang.JSystem.CurrentTimeMillis();
        private int poundPressCount_ = 0;
        private bool star_ = false;
        /// <summary>
        /// There are 48 entries, each offset held for 4 frames. The offsets swing from 0 down to
        /// -3, up to 3 and back, so the logo bobs vertically with a 48-frame period.
        /// </summary>
        private int[] logoTable_ = new int[] { 0, 0, 0, 0, -1, -1, -1, -1, -2, -2, -2, -2, -3, -3, -3, -3, -2, -2, -2, -2, -1, -1, -1, -1, 0, 0, 0, 0, 1, 1, 1, 1, 2, 2, 2, 2, 3, 3, 3, 3, 2, 2, 2, 2, 1, 1, 1, 1 };
        private int selectSave_ = 0;
        private int currentSave_ = 0;
        /// <summary>
        /// The OBJP_ constants index the int[OBJP_END] array that AddObject builds for each walking
        /// object. Positions in it are scaled by 4096, which is the same as &lt;&lt; 12.
        /// </summary>
        private const int OBJP_TYPE = 0;
        internal int x_ = 60;
        internal int y_ = 60;
        private const int OBJP_X = 1;
        private const int OBJP_Y = 2;
        private const int OBJP_SEB = 3;
        private const int OBJP_FRAME = 4;
        private const int OBJP_END_X = 5;
        private const int OBJP_END_Y = 6;
        private const int OBJP_WAIT = 7;
        private const int OBJP_STEP = 8;
        private const int OBJP_START_X = 9;
        private const int OBJP_START_Y = 10;
        private const int OBJP_INDEX = 11;
        private const int OBJP_END = 12;
        private const int OBJTYPE_CHAR = 0;
        private const int OBJTYPE_ENEMY = 1;
        internal int frame_;
        private Vector objects_;
        public const int FADE_NONE = -1;
        public const int FADE_IN = 0;
        public const int FADE_OUT = 1;
        private int fadeFrame_;
        private int fadeType_;
        private const int FADE_MAX_FRAME = 10;
        SubForm newGameDialog_;
        bool intro_ = false;
        int processStep_;
        int moveFrame_;
        int[][] sprite_;
        internal long[] time_;
        SubForm takeDataDialog_;
        internal bool alphaOff_;
        /// <summary>
        /// A game width above this many pixels counts as wide. It turns on the second cloud layout
        /// sprite2_, the 160-pixel left shift of sprite_ and the extra ProCloud2 pass.
        /// </summary>
        private const int CLOUD_ADD_WIDTH_SIZE = 390;
        private int[][] sprite2_;
        private int orgX_;
        private int selectSaveType_;
        bool adOffMarket_;
        private int logoFrame_;

        public TitleForm() : base(1) {
        }

        public override string ToString() {
            return "TitleForm:" + state_;
        }

        /// <summary>
        /// Run on entry. It must finish before Update or Draw, because both read resTitle_, sprite_
        /// and objects_, which are built here.
        /// </summary>
        public override bool Init() {
            base.Init();
            this.canvas_.SetBackground(Graphics.GetColorOfRGB(255, 255, 255));
            this.apdat_.resTitle_ = new ResourceManager(null, null, null, null, null, null, null);
            // Finish disposes resTitle_ and sets it to null, so the resource is loaded fresh each
            // time the form is entered.
            apdat_.resTitle_.Load(RecordStore.ReadRecord(1, 4), 3);
            this.processStep_ = 0;
            this.fadeFrame_ = 0;
            this.fadeType_ = FADE_IN;
            this.moveFrame_ = 0;
            ChangeState(STATE_MENU);
            this.selMenu_ = MENU_START;
            this.selectSave_ = this.currentSave_ = apdat_.sysSave_.ints[10];
            SoundPlayer sp = SoundPlayer.GetInstance();
            // The saved level is multiplied by 51. A level of 5 gives 255, and a level of 0 also
            // mutes the channel.
            sp.SetVolume(0, apdat_.sysSave_.ints[3] * 51);
            sp.SetMute(0, apdat_.sysSave_.ints[3] == 0);
            sp.SetVolume(1, apdat_.sysSave_.ints[4] * 51);
            sp.SetMute(1, apdat_.sysSave_.ints[4] == 0);
            this.poundPressCount_ = 0;
            this.star_ = false;

            this.newGameDialog_ = new SubForm(SubForm.TYPE_NEW_GAME);
            objects_ = new Vector();
            this.intro_ = false;
            // The player character walks from (240,730) to (170,680). Every path below ends in the
            // same 3 objects: this one plus two enemies.
            AddObject(OBJTYPE_CHAR, 240, 730, 170, 680, 3, 0, 0);

            var useFirstEnemies = true;
            // bins[0] holds an int count followed by that many bytes. Index i becomes a candidate
            // when its byte is 0 and enemyList_[i] exists. For example, bytes 1,0,0,1 give the
            // candidates 1 and 2.
            if (0 < apdat_.sysSave_.bins[0].Length) {
                try {
                    var stream = new ByteArrayInputStream(apdat_.sysSave_.bins[0]);
                    var length = StreamUtil.ReadInt(stream);
                    var data = new byte[length];

                    var frees = new List<int>();
                    for (var i = 0; i < data.Length; i++) {
                        data[i] = (byte)StreamUtil.ReadByte(stream);
                        if (data[i] == 0 && i < apdat_.enemyList_.Length && apdat_.enemyList_[i] != null) {
                            frees.Add(i);
                        }
                    }
                    // Needs at least 2 candidates, one for each pick. With fewer, the
                    // deterministic fallback below is used. Each pick is removed so the two
                    // enemies never repeat.
                    if (1 < frees.Count) {
                        for (var i = 0; i < 2; i++) {
                            var r = AppData.GetRandInt(frees.Count);
                            var enemyType = frees[r];
                            if (i == 0) {
                                AddObject(OBJTYPE_ENEMY, 260, 740, 189, 693, 4, 0, enemyType);
                            }
                            if (i == 1) {
                                AddObject(OBJTYPE_ENEMY, 253, 713, 214, 693, 4, 0, enemyType);
                            }
                            frees.RemoveAt(r);
                        }
                        useFirstEnemies = false;
                    }
                }
                catch (System.Exception) {
                    objects_.RemoveAllElements();
                    AddObject(OBJTYPE_CHAR, 240, 730, 170, 680, 3, 0, 0);
                    useFirstEnemies = true;
                }
            }
            // The fixed choice takes, in list order, the first two enemies whose firstFriend_ is
            // not 1. It stops once two are created.
            if (useFirstEnemies) {
                var createCt = 0;
                for (var i2 = 0; i2 < apdat_.enemyList_.Length; i2++) {
                    var enemy = apdat_.enemyList_[i2];
                    if (enemy.firstFriend_ != 1) {
                        if (createCt == 0) {
                            AddObject(OBJTYPE_ENEMY, 260, 740, 189, 693, 4, 0, i2);
                        }
                        if (createCt == 1) {
                            AddObject(OBJTYPE_ENEMY, 253, 713, 214, 693, 4, 0, i2);
                        }
                        createCt++;
                        if (2 <= createCt) {
                            break;
                        }
                    }
                }
            }

            // Makes a deep copy of the layout sprites. Column 6 is x and column 7 is y, both later
            // held at 4096 scale. Column 1 is the image index, and columns 2 to 5 are the source
            // rectangle, with column 4 as width and column 5 as height.
            var sebs = apdat_.resTitle_.seb[RESTITLE_SEB_LAYOUT].GetSprites(0);
            this.sprite_ = new int[sebs.Length][];
            for (var j = 0; j < sebs.Length; j++) {
                this.sprite_[j] = new int[sebs[j].Length];
                for (var k = 0; k < sebs[j].Length; k++) {
                    this.sprite_[j][k] = sebs[j][k];
                }
            }
            var hasLandscapeSpace = this.view_.GetGameWidth() > CLOUD_ADD_WIDTH_SIZE;

            for (var l = 0; l < this.sprite_.Length; l++) {
                // On a wide view, every layer except the last two is shifted left by 160 before
                // scaling. For example, x 200 becomes 40 and is stored as 163840.
                if (hasLandscapeSpace && l < this.sprite_.Length - 2) {
                    this.sprite_[l][6] = this.sprite_[l][6] - 160;
                }
                this.sprite_[l][6] = this.sprite_[l][6] * 4096;
                this.sprite_[l][7] = this.sprite_[l][7] * 4096;
            }

            // sprite2_ repeats every layer except the last one, shifted 120 right and 15 down. It
            // fills the extra width on wide views and is drawn behind sprite_.
            if (hasLandscapeSpace) {
                this.sprite2_ = new int[sebs.Length - 1][];
                for (var m = 0; m < sebs.Length - 1; m++) {
                    this.sprite2_[m] = new int[sebs[m].Length];
                    for (var n = 0; n < sebs[m].Length; n++) {
                        this.sprite2_[m][n] = sebs[m][n];
                    }
                }
                for (var i = 0; i < this.sprite2_.Length; i++) {
                    this.sprite2_[i][6] = this.sprite2_[i][6] + 120;
                    this.sprite2_[i][7] = this.sprite2_[i][7] + 15;
                    this.sprite2_[i][6] = this.sprite2_[i][6] * 4096;
                    this.sprite2_[i][7] = this.sprite2_[i][7] * 4096;
                }
            }

            // When alpha rectangles are unavailable, the fade overlay and DrawSun are skipped
            // completely.
            this.alphaOff_ = false;
            if (!Graphics.CheckAlphaRectEnable()) {
                alphaOff_ = true;
            }

            // selectSave_ and currentSave_ are read from ints[10] again here. The save-type row
            // starts at 1, which selects the ints[6 + slot] entry.
            this.selectSave_ = this.apdat_.sysSave_.ints[10];
            this.currentSave_ = this.apdat_.sysSave_.ints[10];
            this.selectSaveType_ = 1;

            this.app_.ResetOrientation();
            var app = IApplication.GetCurrentApp();
            // Linear filtering is on unless the app is larger than 480 in both width and height.
            this.canvas_.SetLinearFilterEnable(app.GetWidth() <= 480 || !(480 < app.GetHeight()));
            // The orientation index is advanced by one, modulo 4, when the view is wider than
            // tall. For example, 3 becomes 0. The result is stored in ints[20].
            if (kairo.common.cfg.Config.ADMOB_ENABLE) {
                int orientation = app_.GetOrientation();
                if (app_.GetWidth() > app_.GetHeight()) {
                    orientation = (orientation + 1) % 4;
                }
                apdat_.sysSave_.ints[20] = orientation;
            }

            apdat_.PlayBgm(-1);
            return true;
        }

        /// <summary>
        /// Starts track 6 once, after sound 5 reports state 3. intro_ prevents a restart, and Init
        /// clears it for the next visit. Update calls this every frame in phase 3.
        /// </summary>
        public void PlayBGM() {
            if (!cfg.MyConfig.SOUND_LOAD_OK) {
                return;
            }
            if (!this.intro_) {
                if (apdat_.resSound_.sound[5].GetState() == 3) {
                    apdat_.PlayBgm(6);
                    this.intro_ = true;
                }
            }
        }

        /// <summary>
        /// Returns true for a handled frame. Phase 0 returns false on the frame its fade ends, and
        /// the slot-dialog branch returns false once it has read the dialog result.
        /// </summary>
        public override bool Update() {
            base.Update();
            ProCloud();
            ProCloud2();

            // Pressing OK during the intro skips it. Objects snap to their end points, the fade is
            // cleared and the menu state is set. ChangeState comes after processStep_ = 3 so that
            // the full soft labels appear.
            if (processStep_ != 3 && canvas_.CheckKeyPulse(InputDevice.KEY_OK)) {
                ProObject(true);
                fadeFrame_ = 0;
                fadeType_ = FADE_NONE;
                apdat_.PlayBgm(5);
                processStep_ = 3;
                ChangeState(STATE_MENU);
                return true;
            }
            // The fade-in lasts 11 frames, because the step ends only when fadeFrame_ passes
            // FADE_MAX_FRAME. Every frame before that returns early, so nothing else updates.
            if (processStep_ == 0) {
                if (fadeType_ != FADE_NONE) {
                    fadeFrame_++;
                    if (fadeFrame_ > FADE_MAX_FRAME) {
                        fadeFrame_ = 0;
                        fadeType_ = FADE_NONE;
                        moveFrame_ = 0;
                        processStep_ = 1;
                        apdat_.PlayBgm(5);
                        return false;
                    }
                    return true;
                }
            }
            else if (processStep_ == 1) {
                moveFrame_++;
                if (20 < moveFrame_) {
                    moveFrame_ = 0;
                    processStep_ = 2;
                }
            }
            else if (processStep_ == 2) {
                // moveFrame_ counts 1, 2, and so on. While it is below OBJP_END (12), a white
                // flash eases up to FADE_MAX_FRAME over frames 1 to 6 and back down over the
                // following frames. The scroll in Draw and the walk in ProObject run on the same
                // counter.
                moveFrame_++;
                if (moveFrame_ < OBJP_END) {
                    fadeType_ = FADE_OUT;
                    if (moveFrame_ <= 6) {
                        fadeFrame_ = Graph.Easing(0, FADE_MAX_FRAME, 6, moveFrame_, 0);
                    }
                    else {
                        fadeFrame_ = Graph.Easing(FADE_MAX_FRAME, 0, 6, moveFrame_ - 6, 0);
                    }
                }
                else {
                    fadeFrame_ = 0;
                    fadeType_ = FADE_NONE;
                }
                ProObject(false);
                // The walk takes 60 moveFrame_ steps, so on frame 61 every object is snapped to
                // its end and the interactive phase begins.
                if (60 < moveFrame_) {
                    ProObject(true);
                    processStep_ = 3;
                    ChangeState(STATE_MENU);
                }
            }
            else {
                ProObject(true);
                PlayBGM();
                // newGameDialog_ is pushed by NewGame. A result of 1 or more starts the game with
                // the dialog's inputs. The result is reset to -1 first, so a failed start is not
                // retried on the next frame.
                if (1 <= this.newGameDialog_.result_) {
                    this.newGameDialog_.result_ = -1;
                    try {
                        apdat_.NewGame(selectSave_, this.newGameDialog_.targetEnemy_, this.newGameDialog_.textAry_[0],
                            this.newGameDialog_.takeData_, this.newGameDialog_.value2_ == 1);
                    }
                    catch (System.Exception ex) {
                        apdat_.save_ = null;
                        if (Config.PRINT) Log.Info(ex);
                        this.apdat_.save_ = null;
                        return base.Push(SubForm.MakeDialog("ゲーム開始に失敗しました"));
                    }
                    return this.formMan_.ChangeCurrentForm(this.apdat_.frmGame_, false);
                }
                // The frame counter wraps at int.MaxValue, so frame_ / 10 and frame_ % 20 in the
                // blink and arrow effects stay non-negative.
                this.frame_ = (this.frame_ + 1) % int.MaxValue;
                if (this.canvas_.CheckKeyState(InputDevice.KEY_POUND)) {
                    this.poundPressCount_++;

                    // Holding # for more than 40 frames sets star_, which draws the ☆
                    // marker. It stays set until Init runs again.
                    if (this.poundPressCount_ > 40) this.star_ = true;
                }
                else {
                    this.poundPressCount_ = 0;
                }

                // SetTouchValue raises adOffMarket_ when the ad-off button is tapped. It is
                // consumed only in the menu state and cleared in every other state, so a tap never
                // opens the billing form later.
                if (state_ == STATE_MENU && adOffMarket_) {
                    adOffMarket_ = false;
                    var billing = MyBilling.GetInstance();
                    var subForm = new BillingForm(4, true);
                    subForm.item_ = billing.GetItem(0);
                    return base.Push(subForm);
                }
                adOffMarket_ = false;

                if (state_ == STATE_MENU) {
                    apdat_.resCom_.seb[5].Frame();
                    if (canvas_.CheckKeyRepeat(InputDevice.KEY_UP)) {
                        // Adding 2 before the modulo keeps the value non-negative. Moving up from
                        // 0 gives (0 - 1 + 2) % 2 = 1.
                        selMenu_ = (selMenu_ - 1 + 2) % 2;
                    }
                    if (canvas_.CheckKeyRepeat(InputDevice.KEY_DOWN)) {
                        selMenu_ = (selMenu_ + 1 + 2) % 2;
                    }

                    // dialog_.value1_ tells which menu dialog returned. A value of 0 with result 0
                    // removes all forms, and 1 with result 0 opens the site. dialog_ is then
                    // cleared in every case.
                    if (null != this.dialog_) {
                        if (this.dialog_.value1_ == 0 && this.dialog_.result_ == 0) {
                            this.dialog_ = null;
                            return this.formMan_.RemoveAllForms();
                        }
                        if (this.dialog_.value1_ == 1 && this.dialog_.result_ == 0) {
                            this.dialog_ = null;
                            Canvas.OpenBrowser(Config.URL_SITE);
                        }

                        this.dialog_ = null;
                    }

                    if (apdat_.IsPushSoftLabel(2)) {
                        dialog_ = SubForm.MakeDialog("ゲームを終了します", "はい\tいいえ", 1);
                        dialog_.value1_ = 0;
                        return formMan_.Push(dialog_);
                    }
                    if (canvas_.CheckKeyPulse(InputDevice.KEY_SOFT1)) {
                        Canvas.OpenBrowser(Config.URL_SITE);
                        return true;
                    }
                    // Start opens the save-slot picker. The second row pushes the rank form only
                    // outside the trial build, so in the trial build OK on that row does nothing
                    // here.
                    if (canvas_.CheckKeyPulse(InputDevice.KEY_OK)) {
                        if (selMenu_ == MENU_START) {
                            ChangeState(STATE_SAVESLOT);
                        }
                        else if (selMenu_ == MENU_HIGH_SCORE) {
                            if (!Config.TRIAL_VERSION) {
                                return base.Push(new SubForm(SubForm.TYPE_TOTAL_RANK));
                            }
                        }
                    }
                }
                else if (state_ == STATE_SAVESLOT) {
                    apdat_.resCom_.seb[5].Frame();
                    // Left and right cycle between the 2 slots. Up and down pick the row type: 0
                    // reads ints[8 + slot] and 1 reads ints[6 + slot]. A value of -1 in either
                    // means the entry is empty.
                    int slotCount = 2;
                    if (canvas_.CheckKeyRepeat(InputDevice.KEY_LEFT)) {
                        selectSave_ = (selectSave_ - 1 + slotCount) % slotCount;
                    }
                    if (canvas_.CheckKeyRepeat(InputDevice.KEY_RIGHT)) {
                        selectSave_ = (selectSave_ + 1 + slotCount) % slotCount;
                    }
                    if (canvas_.CheckKeyRepeat(InputDevice.KEY_UP)) {
                        selectSaveType_ = (selectSaveType_ - 1 + 2) % 2;
                    }
                    if (canvas_.CheckKeyRepeat(InputDevice.KEY_DOWN)) {
                        selectSaveType_ = (selectSaveType_ + 1 + 2) % 2;
                    }
                    // Result 0 from the take-over prompt starts a new game that uses the take-over
                    // data. Result 1 starts one without it. Any other result falls through with
                    // the dialog reference already dropped.
                    if (null != this.takeDataDialog_) {
                        int takeDataResult = takeDataDialog_.result_;
                        takeDataDialog_ = null;
                        if (takeDataResult == 0) {
                            NewGame(true);
                            return true;
                        }
                        if (takeDataResult == 1) {
                            NewGame(false);
                            return true;
                        }
                    }
                    // In this state dialog_ can only be the slot menu pushed below. Result 0
                    // continues the game, and result 1 starts a new game, asking first about
                    // take-over data when bins[6] is non-empty. Result 2 marks the slot's ints[6 +
                    // slot] entry as -1 and saves; a failure to save is ignored.
                    if (null != dialog_) {
                        var saveMenuDialogRes = dialog_.result_;
                        dialog_ = null;
                        if (saveMenuDialogRes == 0) {
                            ContinueGame();
                        }
                        else if (saveMenuDialogRes == 1) {
                            if (apdat_.sysSave_.bins[6].Length > 0) {
                                takeDataDialog_ = SubForm.MakeDialog("引継データを使用しますか", "はい\tいいえ");
                                return base.Push(takeDataDialog_);
                            }
                            NewGame(false);
                        }
                        else if (saveMenuDialogRes == 2) {
                            apdat_.sysSave_.ints[6 + selectSave_] = -1;
                            try {
                                apdat_.SaveSystem();
                            }
                            catch (System.Exception) {
                            }
                        }
                        return false;
                    }
                    if (canvas_.CheckKeyPulse(InputDevice.KEY_OK)) {
                        // An occupied suspend row loads at once. An occupied save row opens the
                        // slot menu 47 pixels lower per row, matching the row spacing in
                        // DrawSaveSlot. An empty row of either type goes to a new game.
                        if (apdat_.sysSave_.ints[((selectSaveType_ == 0) ? 8 : 6) + selectSave_] != -1) {
                            if (selectSaveType_ == 0) {
                                ContinueGame();
                                return true;
                            }
                            dialog_ = new SubForm(SubForm.TYPE_SLOT_MENU, 136, 105 + selectSaveType_ * 47);
                            dialog_.value1_ = selectSave_;
                            return base.Push(dialog_);
                        }
                        if (apdat_.sysSave_.bins[6].Length > 0) {
                            takeDataDialog_ = SubForm.MakeDialog("引継データを使用しますか", "はい\tいいえ");
                            return base.Push(takeDataDialog_);
                        }
                        NewGame(false);
                        return false;
                    }
                    if (apdat_.IsPushSoftLabel(AppData.BTN_BACK)) {
                        ChangeState(STATE_MENU);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Checks the selected entry again, because it can be reached from the slot menu too.
        /// Failure leaves save_ null and shows an error dialog instead of changing forms.
        /// </summary>
        private void ContinueGame() {
            if (apdat_.sysSave_.ints[((selectSaveType_ == 0) ? 8 : 6) + selectSave_] != -1) {
                try {
                    canvas_.SetSoftLabel("", "", null, null);
                    canvas_.UpdateSoftLabel();
                    apdat_.LoadGame(selectSave_, selectSaveType_ == 0);
                    formMan_.ChangeCurrentForm(apdat_.frmGame_, false);
                }
                catch (System.Exception ex) {
                    apdat_.save_ = null;
                    if (Config.PRINT) Log.Info(ex);
                    formMan_.Push(SubForm.MakeDialog("ロードに失敗しました"));
                }
            }
            else {
                formMan_.Push(SubForm.MakeDialog("セーブデータがありません"));
            }
        }
        /// <summary>
        /// Only configures and pushes the dialog. The game actually starts in Update once
        /// newGameDialog_.result_ reaches 1 or more.
        /// </summary>
        private void NewGame(bool take) {
            this.newGameDialog_.takeData_ = take;
            this.newGameDialog_.arg1_ = this.selectSave_;
            base.Push(this.newGameDialog_);
        }
        public override void Draw(Graphics g) {
            base.Draw(g);
            // The layout is designed for a 240 by 240 area. yOf is the extra height below it, and
            // the origin centres the 240-wide area. For example, a width of 400 gives an origin x
            // of 80.
            int yOf = view_.GetGameHeight() - 240;
            int yohakuPxWidth = 512;
            var hasLandscapeSpace = view_.GetGameWidth() > CLOUD_ADD_WIDTH_SIZE;

            g.SetOrigin((view_.GetGameWidth() - 240) / 2, 0f);
            // orgX_ is saved for DrawSky and the fade fill, which use it to reach the left screen
            // edge. ProCloud and ProCloud2 use it to wrap clouds at the true screen edges, taking
            // the value from the last Draw.
            this.orgX_ = g.GetOriginX();
            g.SetColor(0, 0, 0);
            g.FillRect(0f, 0f, view_.GetGameWidth(), view_.GetGameHeight());
            if (this.processStep_ != 3) {
                surface.GameView.AddTouch(4);
            }
            if (processStep_ == 0 || processStep_ == 1) {
                DrawSky(g, -orgX_, 0);

                if (hasLandscapeSpace) DrawLayOut(g, 0, 480 + yOf, 480, sprite2_);
                DrawLayOut(g, 0, 480 + yOf, 480, sprite_);
                DrawSun(g, 24, 24, 0);
            }
            else if (processStep_ == 2) {
                // The scroll eases from 0 to 480 pixels. The same offset, as a percentage (ofy *
                // 100 / 480), flattens the layer parallax in DrawLayOut, and ofy * 100 / 240 grows
                // and brightens the sun.
                int ofy = Graph.Easing(0, 480, 40, moveFrame_, 80);
                DrawSky(g, -orgX_, -ofy);
                if (hasLandscapeSpace) DrawLayOut(g, 0, -ofy + 480 + yOf, ofy * 100 / 480, sprite2_);
                DrawLayOut(g, 0, -ofy + 480 + yOf, ofy * 100 / 480, sprite_);
                DrawSun(g, 24, 24 - ofy, ofy * 100 / 240);
                DrawObject(g, -ofy + yOf);
            }
            else {
                DrawSky(g, -orgX_, -480);
                if (hasLandscapeSpace) DrawLayOut(g, 0, yOf, 100, sprite2_);
                DrawLayOut(g, 0, yOf, 100, sprite_);
                DrawObject(g, -480 + yOf);

                // The logo frame advances once per Draw call, so the bob rate follows the draw
                // rate.
                logoFrame_ = (logoFrame_ + 1) % logoTable_.Length;
                apdat_.resTitle_.DrawSeb(g, 0, 10 + logoTable_[logoFrame_], RESTITLE_SEB_LOGO);

                if (state_ == STATE_MENU) {
                    if (state_ == STATE_MENU) {
                        g.SetColor(255, 255, 255);
                        for (int i = 0; i < menuList_.Length; i++) {
                            // Row i sits at 160 + 26i + yOf. The touch code 196608 | i puts
                            // 0x30000 in the high half, which GetTouchValue and SetTouchValue
                            // match, and the row index in the low bits.
                            apdat_.resTitle_.DrawSeb(g, 2, 186 + (i * 26) - 26 + yOf, RESTITLE_SEB_SELECT, selMenu_ == i ? 1 : 0);
                            g.SetColor((i == selMenu_) ? Graphics.GetColorOfRGB(255, 255, 255) : Graphics.GetColorOfRGB(200, 200, 200));
                            g.DrawString(menuList_[i], 46, 192 + (i * 26) - 26 + yOf, 2);
                            if (i == selMenu_) {
                                apdat_.resTitle_.DrawSeb(g, 85, 186 + (i * 26) + 2 - 26 + yOf, 0);
                            }
                            surface.GameView.AddTouch(g, RESTITLE_SEB_SELECT, 2, 186 + (i * 26) - 26 + yOf,
                                apdat_.resTitle_.seb[RESTITLE_SEB_SELECT], 0, 196608 | i);
                        }

                        var billing = MyBilling.GetInstance();

                        // The ad-off button is drawn only while billing item 0 reports state 0.
                        // The origin is reset so the button sits 115 pixels from the right screen
                        // edge, and it blinks every 10 frames. Taps return 2490368 (0x260000) to
                        // SetTouchValue.
                        if (state_ == STATE_MENU && billing.GetItem(0).GetState() == 0) {
                            g.SetOrigin(0, 0);

                            var btnW = 115;
                            var btnH = 19;
                            var btnX = view_.GetGameWidth() - btnW;
                            var btnY = view_.GetGameHeight() - btnH - 6;

                            var bounds = BillingForm.DrawAdOffButton(g, btnX, btnY, btnW, btnH, frame_ / 10 % 2);
                            if (bounds != null) {
                                surface.GameView.AddTouch(g, 2, bounds[0], bounds[1], bounds[2], bounds[3], 2490368,
                                    TouchOption.Create().Margin(10, 10, 10, 10));
                            }
                        }

                        Graphics.SetAutoTextLayout(true);
                        LanguageForm.DrawButton(g, delegate {
                            formMan_.ChangeCurrentForm(apdat_.frmBoot_, false);
                        }, 20);
                        Graphics.SetAutoTextLayout(false);

                        Kairolib.DrawPrivacyPolicy(g, 5, 5, 3, Anchor.RIGHT);

                        // The subtitle appears only for languages other than Japanese, en-US,
                        // zh-CN and codes starting with '*'. Its dark backing box is at least 80
                        // pixels wide and is centred on x 120.
                        if (!MyFormBase.Jp() && Language.GetLanguageCode() != null && Language.GetLanguageCode() != "en-US" && Language.GetLanguageCode() != "zh-CN" && !Language.GetLanguageCode().StartsWith("*")) {
                            var subtitle = MyFormBase.LT("開拓サバイバル島");
                            g.PushFont(9);
                            var strW = AppData.ClampMin(g.StringWidth(subtitle), 80);
                            var strY = 130;

                            g.SetColor(0, 0, 0, 96);
                            g.FillRect(120 - strW / 2 - 1, strY - 0.5f, strW + 2, g.GetFont(null).GetHeight() + 1);
                            g.SetColor(255, 255, 255);
                            g.DrawString(subtitle, 120, strY, 2);

                            g.PopFont();
                        }
                    }

                    if (Config.DEBUG && Config.SHOW_DEBUG && !app_.GetFormManager().IsCapturing()) {
                        var userId = "None";
                        var service = KairoService.GetInstance();
                        if (service != null) userId = service.GetUserId();

                        // The origin is saved and restored so this overlay can draw at screen
                        // coordinates without moving later drawing.
                        var oldOriginX = g.GetOriginX();
                        var oldOriginY = g.GetOriginY();
                        g.SetOrigin(0f, 0f);
                        g.SetColor(Graphics.GetColorOfRGB(255, 0, 0));
                        g.DrawString("DEBUG[" + 2 + "." + StringUtil.FormatString(JString.ValueOf(22), 2, '0') + "]", 2f, 2f);
                        g.DrawStringBold("User ID:" + userId, 2f, 16f, Graphics.GetColorOfRGB(255, 255, 255), 1);
                        g.DrawStringBold("2021/01/12 17:06:31", view_.GetGameWidth() - 2, 40f, Graphics.GetColorOfRGB(255, 255, 255), 4);

                        var app = IApplication.GetCurrentApp();
                        var pkg = app.GetPackageName();

                        g.DrawStringBold(pkg, view_.GetGameWidth() - 2, 80f, Graphics.GetColorOfRGB(255, 255, 255), 4);

                        g.SetOrigin(oldOriginX, oldOriginY);
                    }
                }

                if (this.star_) {
                    g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(255, 0, 0));
                    g.DrawString("☆", 2, 1f);
                }

                if (state_ == STATE_SAVESLOT) {
                    DrawSaveSlot(g);
                }

                if (Config.TRIAL_VERSION) {
                    var str = "Lite版";
                    g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
                    g.DrawStringBold(str, 240 + orgX_ - 38, 5, kairo.unity.ui.Graphics.GetColorOfRGB(0, 0, 0), 4);
                }

                if (Config.DEBUG) {
                    if (0L < Market.checkRestoreTime_ || 0L < Market.checkOrderRestoreTime_) {
                        g.SetColor(255, 0, 0);
                        // Each timer is shown as value / 60 and value % 60. For example, 125
                        // appears as "2:5".
                        g.DrawString(Market.checkRestoreTime_ / 60L + ":" + Market.checkRestoreTime_ % 60L, view_.GetGameWidth() / 2, 2f, 2);
                        g.DrawString(Market.checkOrderRestoreTime_ / 60L + ":" + Market.checkOrderRestoreTime_ % 60L, view_.GetGameWidth() / 2, 20f, 2);
                    }
                }
            }
            // During a fade, a white overlay eases from 255 to 0 (fade in) or from 0 to 255 (fade
            // out) over FADE_MAX_FRAME. It starts at -orgX_ so that it covers the whole screen,
            // not just the centred area.
            if (!alphaOff_) {
                if (fadeType_ != FADE_NONE) {
                    int alpha = 0;
                    if (fadeType_ == FADE_OUT) {
                        alpha = Graph.Easing(0, 255, FADE_MAX_FRAME, fadeFrame_, 0);
                    }
                    else {
                        alpha = Graph.Easing(255, 0, FADE_MAX_FRAME, fadeFrame_, 0);
                    }
                    if (alpha != 0) {
                        g.SetRenderMode(1, alpha, 255 - alpha);
                        g.SetColor(255, 255, 255);
                        g.FillRect(-orgX_, 0, view_.GetGameWidth() + 1, view_.GetGameHeight());
                        g.SetRenderMode();
                    }
                }
            }

            // Views wider than 496 pixels get side borders. soufukuW = (width - 512) / 2 + 1, so a
            // width of 640 gives 65. Each side is stretched from a 4-pixel column of the border
            // image and capped with an 8-pixel edge next to the 512-pixel middle.
            if (view_.GetGameWidth() > yohakuPxWidth - 16) {
                Image halfImage = apdat_.resTitle_.img[RESTITLE_IMG_YOHAKU];
                g.PushOrigin(0, 0, false);
                int soufukuW = (view_.GetGameWidth() - yohakuPxWidth) / 2 + 1;
                g.DrawScaledImage(halfImage, 0, 0, soufukuW, 240, 0, 0, 4, 240);
                g.DrawScaledImage(halfImage, view_.GetGameWidth() - soufukuW, 0, soufukuW + 1, 240, OBJP_END, 0, 4, 240);
                g.DrawImage(halfImage, soufukuW, 0, 0, 0, 8, 240);
                g.DrawImage(halfImage, soufukuW + yohakuPxWidth - 8, 0, 8, 0, 8, 240);
                g.PopOrigin();
            }
        }

        public override bool Resume() {
            base.Resume();
            return true;
        }

        /// <summary>
        /// Releases the title resource. Init must run again before this form can draw.
        /// </summary>
        public override bool Finish() {
            base.Finish();

            if (apdat_.resTitle_ != null) {
                apdat_.resTitle_.Dispose();
            }

            apdat_.resTitle_ = null;
            surface.GamePad.versionVisible_ = false;
            return true;
        }

        /// <summary>
        /// In the menu state the real labels are used only after the intro (processStep_ &gt; 2).
        /// Until then both labels are AppData.softLabels_[0].
        /// </summary>
        private void ChangeState(int state) {
            var programSoftLabelSet = TitleForm.softLabels_[state];
            if (programSoftLabelSet != null) {
                if (state != STATE_MENU || (state == STATE_MENU && 2 < this.processStep_)) {
                    this.SetSoftLabel(AppData.softLabels_[programSoftLabelSet[0]], AppData.softLabels_[programSoftLabelSet[1]], null, null);
                }
                else {
                    this.SetSoftLabel(AppData.softLabels_[0], AppData.softLabels_[0], null, null);
                }
            }
            this.state_ = state;
        }

        /// <summary>
        /// Fills the whole view with the sky colour, then draws the sky sprite. Views wider than
        /// 240 get the sky image stretched over the area to its right.
        /// </summary>
        private void DrawSky(Graphics g, int x, int y) {
            g.SetColor(77, 181, 255);
            g.FillRect(0, 0, view_.GetGameWidth(), view_.GetGameHeight());
            apdat_.resTitle_.DrawSeb(g, x, 400 + y, RESTITLE_SEB_SKY);
            if (view_.GetGameWidth() > 240) {
                Image image = apdat_.resTitle_.img[RESTITLE_IMG_SKY01];
                g.DrawScaledImage(image, 240 + x, y, view_.GetGameWidth() - 240, 800, 0, 0, 240, 800);
            }
        }

        /// <summary>
        /// ratio is a percentage of scroll progress. Adding 5 and clamping to 100 means a ratio of
        /// 95 or more removes all offset. The final layer never gets an offset.
        /// </summary>
        private void DrawLayOut(Graphics g, int x, int y, int ratio, int[][] spriteLayout) {
            if (spriteLayout == null) {
                return;
            }
            ratio += 5;
            if (100 < ratio) {
                ratio = 100;
            }
            var images = apdat_.resTitle_.img;

            for (int i = 0; i < spriteLayout.Length; i++) {
                int[] ary = spriteLayout[i];
                if (ary[1] < 0) {
                    continue;
                }
                // Deeper layers get larger vertical offsets. depth grows with the index, but
                // integer division makes it 0 for the front layers when the layout is short.
                int depth = (i + 1) * 100 / spriteLayout.Length / 20;
                // Example: in a 10-layer layout, i = 4 gives depth (500 / 10) / 20 = 2. With
                // height 40 and ratio 5, ofy = 40 * 2 * 95 / 100 = 76.
                int ofy = ary[5] * (depth * (100 - ratio)) / 100;
                if (i == spriteLayout.Length - 1) {
                    ofy = 0;
                }
                g.DrawImage(images[ary[1]], x + ary[6] / 4096, y + ary[7] / 4096 + ofy, ary[2], ary[3], ary[4], ary[5]);
            }
        }

        /// <summary>
        /// Moves every layer except the last one left each Update. Wider sprites move more slowly:
        /// width 169 gives offsetX 0 and a step of 204 (about 0.05 pixel), while width 0 gives 1024
        /// (0.25 pixel). A layer that is fully off the left edge restarts at the right edge.
        /// </summary>
        private void ProCloud() {
            for (var j = 0; j < this.sprite_.Length - 1; j++) {
                var ary = this.sprite_[j];

                var speed = 100;

                var offsetX = 2000 * (100 - ary[4] * 100 / 169) / 100;

                ary[6] = ary[6] - (offsetX + 500) * speed
                        * 4096 / 100 / 10000;
                if (ary[6] / 4096 < -ary[4] - orgX_) {
                    ary[6] = (view_.GetGameWidth() - orgX_) * 4096;
                }
            }
        }

        /// <summary>
        /// The same drift and wrap as ProCloud, applied to every layer of sprite2_, which exists
        /// only on wide views.
        /// </summary>
        private void ProCloud2() {
            var hasLandscapeSpace = this.view_.GetGameWidth() > CLOUD_ADD_WIDTH_SIZE;

            if (!hasLandscapeSpace) return;

            if (sprite2_ == null) {
                return;
            }

            for (var j = 0; j < this.sprite2_.Length; j++) {
                var ary = this.sprite2_[j];

                var speed = 100;

                var offsetX = 2000 * (100 - ary[4] * 100 / 169) / 100;

                ary[6] = ary[6] - (offsetX + 500) * speed
                        * 4096 / 100 / 10000;
                if (ary[6] / 4096 < -ary[4] - orgX_) {
                    ary[6] = (view_.GetGameWidth() - orgX_) * 4096;
                }
            }
        }


        /// <summary>
        /// size is the diameter, and the circle is centred on (x, y).
        /// </summary>
        private void FillArcCenter(Graphics g, int x, int y, int size) {
            g.FillArc(x - (size / 2), y - (size / 2), size, size, 0, 360);
        }

        /// <summary>
        /// Draws five translucent circles with radii 40, 41, 48, 67 and 104, each centred r pixels
        /// right and down from (x, y). As ratio goes from 0 to 100 they double in size, the blend
        /// alpha falls from 32 to 0 and the colour eases toward white.
        /// </summary>
        private void DrawSun(Graphics g, int x, int y, int ratio) {
            if (alphaOff_) {
                return;
            }

            if (100 < ratio) {
                ratio = 100;
            }
            g.SetRenderMode(1, 32 * (100 - ratio) / 100, 255 - 32 * (100 - ratio) / 100);
            var red = Graph.Easing(255, 255, 100, ratio, 0);
            var green = Graph.Easing(248, 255, 100, ratio, 0);
            var blue = Graph.Easing(208, 255, 100, ratio, 0);
            g.SetColor(red, green, blue);
            for (var tt = 0; tt < 5; tt++) {
                int r = 40 + tt * tt * tt;
                int grow = r * ratio / 100;
                r += grow;
                FillArcCenter(g, x + r, y + r, r);
            }

            g.SetRenderMode();
        }

        /// <summary>
        /// Positions are stored at 4096 scale. STEP starts at 0 because new arrays are zero-filled,
        /// so ProObject first counts down wait.
        /// </summary>
        private void AddObject(int type, int x, int y, int endX, int endY, int seb, int wait, int index) {
            int[] obj = new int[OBJP_END];
            obj[OBJP_TYPE] = type;
            obj[OBJP_START_X] = obj[OBJP_X] = x << 12;
            obj[OBJP_START_Y] = obj[OBJP_Y] = y << 12;
            obj[OBJP_END_X] = endX << 12;
            obj[OBJP_END_Y] = endY << 12;
            obj[OBJP_SEB] = seb;
            obj[OBJP_FRAME] = 0;
            obj[OBJP_WAIT] = wait;
            obj[OBJP_INDEX] = index;
            objects_.AddElement(obj);
        }

        /// <summary>
        /// With wait 0, the first call drops wait to -1 and switches to step 1 in the same pass.
        /// Step 1 moves the object 1/60 of the distance on each of 60 calls, then step 2 snaps it
        /// to the end with frame 0. skip forces step 2 at once.
        /// </summary>
        private void ProObject(bool skip) {
            for (int i = 0; i < objects_.Size(); i++) {
                int[] obj = (int[])objects_.ElementAt(i);
                if (skip) {
                    obj[OBJP_STEP] = 2;
                }
                if (obj[OBJP_STEP] == 0) {
                    obj[OBJP_WAIT]--;
                    if (obj[OBJP_WAIT] < 0) {
                        obj[OBJP_WAIT] = 0;
                        obj[OBJP_STEP] = 1;
                    }
                }
                if (obj[OBJP_STEP] == 1) {
                    obj[OBJP_WAIT]++;
                    if (obj[OBJP_WAIT] <= 60) {
                        if (obj[OBJP_TYPE] == OBJTYPE_CHAR) {
                            obj[OBJP_FRAME] = (obj[OBJP_FRAME] + 1) % apdat_.resBody_.seb[3].GetMaxFrame();
                        }
                        if (obj[OBJP_TYPE] == OBJTYPE_ENEMY) {
                            obj[OBJP_FRAME] = (obj[OBJP_FRAME] + 1) % apdat_.resEnemy_.seb[4].GetMaxFrame();
                        }
                        // Integer division truncates. For x going from 240 to 170 the step is
                        // -286720 / 60 = -4778, so after 60 steps the object sits just short of
                        // the end point until step 2 snaps it.
                        int mx = (obj[OBJP_END_X] - obj[OBJP_START_X]) / 60;
                        int my = (obj[OBJP_END_Y] - obj[OBJP_START_Y]) / 60;
                        obj[OBJP_X] = obj[OBJP_X] + mx;
                        obj[OBJP_Y] = obj[OBJP_Y] + my;
                    }
                    else {
                        obj[OBJP_STEP] = 2;
                    }
                }
                if (obj[OBJP_STEP] == 2) {
                    obj[OBJP_X] = obj[OBJP_END_X];
                    obj[OBJP_Y] = obj[OBJP_END_Y];
                    obj[OBJP_FRAME] = 0;
                }
            }
        }

        /// <summary>
        /// A bubble sort orders objects_ by Y, highest on screen first, so objects lower down are
        /// drawn later and overlap the ones behind. The sorted order is kept in objects_.
        /// </summary>
        private void DrawObject(Graphics g, int ofy) {
            for (int i = 1; i < objects_.Size(); i++) {
                for (int j = objects_.Size() - 1; i <= j; j--) {
                    int[] obj = (int[])objects_.ElementAt(j - 1);
                    int[] obj2 = (int[])objects_.ElementAt(j);
                    int y1 = obj[OBJP_Y];
                    int y2 = obj2[OBJP_Y];
                    if (y1 > y2) {
                        objects_.SetElementAt(obj, j);
                        objects_.SetElementAt(obj2, j - 1);
                    }
                }
            }

            for (int i = 0; i < objects_.Size(); i++) {
                int[] obj = (int[])objects_.ElementAt(i);
                if (obj[OBJP_TYPE] == OBJTYPE_CHAR) {
                    apdat_.charList_[0].Draw(g, obj[OBJP_X] / 4096, obj[OBJP_Y] / 4096 + ofy, obj[OBJP_SEB], obj[OBJP_FRAME]);
                }
                else if (obj[OBJP_TYPE] == OBJTYPE_ENEMY) {
                    int enemyIndex = obj[OBJP_INDEX];
                    apdat_.enemyList_[enemyIndex].Draw(g, obj[OBJP_X] / 4096, obj[OBJP_Y] / 4096 + ofy, 0, obj[OBJP_SEB], obj[OBJP_FRAME]);
                }
            }
        }

        /// <summary>
        /// Draws the window at screen coordinates, then restores the centred origin for the rows.
        /// touchOffY centres the rows vertically. The slot arrows are shown only while the form is
        /// active and wobble 0 to 3 pixels every 5 frames.
        /// </summary>
        private void DrawSaveSlot(Graphics g) {
            int touchOffY = (view_.GetGameHeight() - 240) / 2;
            int yOf = 0;
            var tmpOriginX = g.GetOriginX();
            var tmpOriginY = g.GetOriginY();
            g.SetOrigin(0f, 0f);

            var text = Language.LT("セーブスロット", "").Trim();
            apdat_.DrawWindow(g, 198, 151, yOf, text + " " + (selectSave_ + 1) + "/2", false);

            g.SetOrigin(tmpOriginX, tmpOriginY);

            if (Active()) {
                surface.GameView.AddTouch(g, 1, 34 - frame_ % 20 / 5, 54 + touchOffY + 1, apdat_.resCom_.seb[27], 3, 16);
                surface.GameView.AddTouch(g, 1, 203 + frame_ % 20 / 5, 54 + touchOffY + 4, apdat_.resCom_.seb[27], 1, 18);
            }
            int y = yOf + 74 + 6;

            g.SetColor(60, 100, 200);
            if (selectSaveType_ == 0) {
                g.DrawString("中断データから再開", 120, y - 11 + touchOffY, 2);
            }
            else {
                g.DrawString("セーブデータを読込", 120, y - 11 + touchOffY, 2);
            }

            var x = 29;
            int w = 181;
            int h = 41;
            y += 4 + touchOffY;
            for (var type = 0; type < 2; type++) {
                apdat_.DrawBox(g, x, y, w, h);

                // Type 0 reads the suspend entry ints[8 + slot] and type 1 reads the save entry
                // ints[6 + slot]. Rows sit 47 pixels apart, matching the slot-menu offset used in
                // Update.
                int currentTime = apdat_.sysSave_.ints[((type == 0) ? 8 : 6) + selectSave_];
                // An empty suspend row is dimmed with a 50% black overlay and gets no touch
                // region, so it can be selected only with the keys.
                if (currentTime == -1 && type == 0) {
                    this.apdat_.resCom_.DrawSeb(g, x + 10, y + 15, 85, 1);
                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                    g.DrawString("中断データなし", 7 + x + w / 2, y + 15, 2);
                    g.SetRenderMode(1, 128);
                    g.SetColor(0, 0, 0);
                    g.FillRect(x, y, w, h);
                    g.SetRenderMode();

                    if (selectSaveType_ == type) {
                        if (apdat_.IsTopForm(this)) {
                            this.apdat_.resCom_.seb[5].Draw(g, 7 + x + w - 40, y + 21, this.apdat_.resCom_.img, -1);
                        }
                    }
                }
                else if (currentTime == -1 && type == 1) {
                    if (selectSaveType_ == type) {
                        g.SetColor(Graphics.GetColorOfRGB(255 - 55, 255 - 55, 255));
                        g.FillRect(7 + x + w / 2 - 36 - 5, y + 15 - 1, 82, 14);
                    }
                    surface.GameView.AddTouch(g, 3, 0, y - 5, 240, h + 10, 131072 | type);
                    apdat_.resCom_.DrawSeb(g, x + 10, y + 15, 85, 0);
                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                    g.DrawString("空きスロット", 7 + x + w / 2, y + 15, 2);
                    if (selectSaveType_ == type) {
                        if (apdat_.IsTopForm(this)) {
                            this.apdat_.resCom_.seb[5].Draw(g, 7 + x + w - 40, y + 21, this.apdat_.resCom_.img, -1);
                        }
                    }
                }
                else {
                    if (selectSaveType_ == type) {
                        g.SetColor(Graphics.GetColorOfRGB(255 - 55, 255 - 55, 255));
                        g.FillRect(7 + x + 90 - 42 - 5, y + 7 - 1, 94, 14);
                    }
                    surface.GameView.AddTouch(g, 3, 0, y - 5, 240, h + 10, 131072 | type);
                    apdat_.resCom_.DrawSeb(g, x + 10, y + 6, 85, type == 0 ? 1 : 0);
                    // The save name comes from strs[6 + slot] for suspend data and strs[2 + slot]
                    // for save data. The money value comes from strs[8 + slot] or strs[4 + slot]
                    // and is parsed as a long.
                    TextLayout.Draw(LF("10,,"), g, apdat_.sysSave_.strs[((type == 0) ? 6 : 2) + selectSave_], 7 + x + 90 - 42 - 5, y + 7, 94, 12,
                        Graphics.GetColorOfRGB(30, 30, 30), 4, 0x22);

                    var timeInfos = apdat_.SplitSaveTime(currentTime);
                    var year = timeInfos[0];
                    var month = timeInfos[1];
                    // The third value packs the time as hours * 100 + minutes. For example, 905 is
                    // shown as 09:05.
                    var scheduledTimeStamp = timeInfos[2];

                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                    g.DrawString(LF("10,,+2"), MyFormBase.LT("<0>年<1>月 <2>:<3>", StringUtil.FormatString(JString.ValueOf(year), 2, ' ') + "\t" + (StringUtil.FormatString(JString.ValueOf(month), 2, ' ', false) + "\t" +
                        StringUtil.FormatString(JString.ValueOf(scheduledTimeStamp / 100), 2, '0', false) + "\t" + StringUtil.FormatString(JString.ValueOf(scheduledTimeStamp % 100), 2, '0', false))), 7 + x + 70 - 72, y + 24);

                    TextLayout.Draw(LF("10,,+1"), g, MyFormBase.YEN("Ｇ", JLong.ParseLong(apdat_.sysSave_.strs[((type == 0) ? 8 : 4) + selectSave_])), 
                        x - 5 + 177 - 68, y + 24, 68, 12, Graphics.GetColorOfRGB(30, 30, 30), 4, 0x24);
                    if (selectSaveType_ == type) {
                        if (apdat_.IsTopForm(this)) {
                            this.apdat_.resCom_.seb[5].Draw(g, 7 + x + 145, y + 12, this.apdat_.resCom_.img, -1);
                        }
                    }
                }
                y += 47;
            }

            y -= 2;
            g.SetColor(Graphics.GetColorOfRGB(125, 158, 116));
            g.DrawString("データを選択してください", 120, y, 2);
        }

        /// <summary>
        /// Only the high 16 bits pick the case: 0x30000 is the menu row and 0x20000 is the save-row
        /// type. Other types go to the base class with their low bits already cleared.
        /// </summary>
        public override int GetTouchValue(int type, int index) {
            type = (int)(type & 0xFFFF0000L);
            switch (type) {
                case 196608:
                    return selMenu_;
                case 131072:
                    return selectSaveType_;
            }
            return base.GetTouchValue(type, index);
        }

        /// <summary>
        /// Taps write straight into the fields that the keys change, so Update handles them on the
        /// next frame. 0x260000 only raises adOffMarket_, which Update turns into the billing form.
        /// </summary>
        public override void SetTouchValue(int type, int value) {
            type = (int)(type & 0xFFFF0000L);
            switch (type) {
                case 196608:
                    selMenu_ = value;
                    break;
                case 131072:
                    selectSaveType_ = value;
                    break;
                case 2490368:
                    this.adOffMarket_ = true;
                    break;
                default:
                    base.SetTouchValue(type, value);
                    break;
            }
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        /// <summary>
        /// Returns false when the language button's handler returns false. Otherwise it returns
        /// true.
        /// </summary>
        public override bool OnTouchEvent(TouchEvent e) {
            if (!LanguageForm.OnTouchEvent(e)) {
                return false;
            }
            return true;
        }
    }
}
