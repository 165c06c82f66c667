/*
 * Holds the game's on-screen Japanese text as compile-time string constants. They are grouped by
 * screen or feature in nested classes and reached as DEFINE_MESSAGE.GROUP.NAME. Nothing here holds
 * state or runs logic. Because each value is const, the compiler copies it into every place that
 * uses it, so dependent assemblies need rebuilding after an edit. Entries with {n} placeholders
 * are composite format strings that need at least that many arguments. DATE_FORMAT is a DateTime
 * custom pattern in which the Japanese characters pass through as literals, MM is month and mm is
 * minutes. Some texts carry \n line breaks and <color> rich-text tags.
 */
using static DEFINE_APP;

/// <summary>
/// メッセージ文言定義クラス
/// </summary>
public class DEFINE_MESSAGE
{
    // 年月日の表記はこれで
    public const string DATE_FORMAT = "yyyy年MM月dd日HH時mm分";

    //==================================
    // カクテル道
    //==================================
    public class COCKTAILROAD
    {
        /// <summary>
        /// Puts a plus sign before the single argument unconditionally, so string.Format with 25
        /// gives "+25" and with -3 gives "+-3".
        /// </summary>
        public const string PARAM_EFFECT_FORMAT = "+{0}";
        public const string EVOLUTION_TITLE = "覚醒";
        public const string SKILL_LV_TITLE = "スキルLv";

        /// <summary>
        /// Plain labels with no placeholders, so they can be shown without formatting.
        /// </summary>
        public const string STORY_TITLE = "ストーリー";
        public const string ROOM_ITEM_TITLE = "家具";
        public const string AVATAR_ITEM_TITLE = "衣装";
    }

    //==================================
    // アイテム関連文言
    //==================================
    public class ITEM
    {
        /// <summary>
        /// Currency and item-kind display names, all plain text with no placeholders.
        /// </summary>
        public const string CRYSTAL = "クリスタル";
        public const string GACHA_PT_NAME = "フレンドpt";
        public const string GAME_COIN = "ゴールド";
        public const string GACHA_TICKET = "ガシャチケット";
        public const string TICKET = "チケット";
        /// <summary>
        /// EVENT_POINT and EVENT_POINT_ITEM hold identical text but are separate constants, so
        /// editing one leaves the other unchanged.
        /// </summary>
        public const string EVENT_POINT = "イベントpt";
        public const string EVENT_POINT_ITEM = "イベントpt";
    }

    //==================================
    // 各種モーダル表示用文言
    //==================================
    public class MODAL
    {
        //==================================
        // ショップ関連
        //==================================
        public class SHOP
        {
            public const string REPOSITORY = "倉庫枠";
            public const string FAVORITE_ROOM = "お気に入り枠";
            public const string STAMINA = "スタミナ";
            /// <summary>
            /// Full-width percent sign, unlike the ASCII % used in ROOM_SHOP_SALE_OFF and the gacha
            /// ratio texts.
            /// </summary>
            public const string PER = "％";
            public const string TITLE_CRTYSTAL_PURCHASE = "クリスタル購入";
            public const string TITLE_EXTENSION_REPOSITORY = "倉庫枠拡張";
            public const string TITLE_EXTENSION_FAVORITE_ROOM = "お気に入り枠拡張";
            public const string TITLE_RECOVERY_STAMINA = "スタミナ回復";
            public const string HAVING_CRYSTAL = "所持クリスタル";
            /// <summary>
            /// One argument, the item name; string.Format with "ゴールド" gives "所持ゴールド".
            /// </summary>
            public const string HAVING_ANY_ITEM = "所持{0}";
            /// <summary>
            /// Four positional arguments: item name, count, target and amount.
            /// string.Format(EXTEND_MESSAGE, "クリスタル", 50, "倉庫枠", 10) gives
            /// "クリスタル50個を使って\n倉庫枠を10拡張しますか？". Passing fewer than four arguments throws
            /// FormatException.
            /// </summary>
            public const string EXTEND_MESSAGE = "{0}{1}個を使って\n{2}を{3}拡張しますか？";
            /// <summary>
            /// Three arguments in order: item name, count consumed and stamina restored. The text
            /// spans three lines via \n.
            /// </summary>
            public const string RECOVERY_STAMINA_MESSAGE = "{0}を{1}個消費して\nスタミナを{2}回復します。\nよろしいですか？";
            /// <summary>
            /// These three labels name the crystal in fixed text rather than taking the item as an
            /// argument. The single argument is the count.
            /// </summary>
            public const string HAVING_CONSUME_ITEM_LABEL = "所持クリスタル：{0}個";
            public const string BEFORE_CONSUME_ITEM_LABEL = "現在クリスタル数：{0}個";
            public const string AFTER_CONSUME_ITEM_LABEL = "使用後クリスタル数：{0}個";
            /// <summary>
            /// Slot-count labels with the warehouse wording fixed and one count argument.
            /// </summary>
            public const string BEFORE_EXTENSION_LABEL = "現在倉庫枠：{0}個";
            public const string AFTER_EXTENSION_LABEL = "拡張後倉庫枠：{0}個";
            public const string WARNING_NOT_ENOUGH_CRYSTAL = "クリスタルが足りません";
            /// <summary>
            /// Generic form of WARNING_NOT_ENOUGH_CRYSTAL, with the item name as its one argument.
            /// </summary>
            public const string WARNING_NOT_ENOUGH_ANY_ITEM = "{0}が足りません";
            public const string WARNING_FULL_STAMINA = "スタミナが満タンです";
            public const string EXTENSION_BUTTON_DONE = "拡張";
            public const string RECOVERY_BUTTON_DONE = "回復";
            public const string WARNING_FAVORITE_ROOM_MAX_COUNT = "お気に入り枠拡張上限に達しています";
            public const string WARNING_BOX_MAX_COUNT = "倉庫枠拡張上限に達しています";
            /// <summary>
            /// One argument, the amount of stamina restored.
            /// </summary>
            public const string RECOVERY_MESSAGE = "スタミナを{0}回復する。";

            public const string CRYSTAL_ADDITIONAL_NOTES = "※無償クリスタルから消費されます";

            /// <summary>
            /// Titles and messages for the modal shown once an action finishes. The four titles
            /// repeat the texts of the matching SHOP titles as separate constants.
            /// </summary>
            public class COMPLETE
            {
                public const string TITLE_CRYSTAL_PURCHASE = "クリスタル購入";
                public const string TITLE_EXTENSION_REPOSITORY = "倉庫枠拡張";
                public const string TITLE_FAVARITE_ROOM_MESSAGE = "お気に入り枠拡張";
                public const string TITLE_RECOVERY_STAMINA = "スタミナ回復";
                public const string EXTENSION_REPOSITORY_MESSAGE = "倉庫枠拡張が完了しました";
                public const string CRYSTAL_PURCHASE_MESSAGE = "クリスタル購入が完了しました";
                public const string EXTENSION_FAVARITE_ROOM_MESSAGE = "お気に入り枠拡張が完了しました";
                public const string RECOVERY_STAMINA_MESSAGE = "スタミナ回復が完了しました";
            }
        }

        //==================================
        // 課金関連
        //==================================
        public class PURCHASE
        {
            //==================================
            // 完了関連
            //==================================
            public class COMPLETE
            {
                /// <summary>
                /// Reached as MODAL.PURCHASE.COMPLETE, a different class from MODAL.SHOP.COMPLETE
                /// despite the shared nested name, so both must be qualified.
                /// </summary>
                public const string SUCCESS_PURCHASE = "購入に成功しました";
            }

            /// <summary>
            /// Two-line fixed text with no placeholders.
            /// </summary>
            public const string BAD_CONFIG = "設定により課金を行う事ができません。\n端末設定で課金設定がOFFになっていないかご確認下さい。";
        }

        public class TRANSITION
        {
            public const string TITLE = "WEB遷移";
            /// <summary>
            /// One argument, the destination shown before the question on the next line.
            /// </summary>
            public const string FORMAT_MSG = "{0}に遷移します。\nよろしいですか？";
        }

        public class BIRTHDAY
        {
            /// <summary>
            /// Three arguments in order: year, month and day, each surrounded by spaces. The
            /// leading five \n and the four before the tag add vertical padding. One red
            /// &lt;color&gt; span wraps both notes.
            /// </summary>
            public const string CONFIRM_MSG = "\n\n\n\n\n{0} 年 {1} 月 {2} 日\nよろしいでしょうか\n\n\n\n<color=red>※1度入力すると変更できません\n※登録した誕生日に店員たちがお祝いしてくれるかも！？</color>";
            public const string TITLE = "年齢確認";
            /// <summary>
            /// The whole message sits inside a red rich-text span.
            /// </summary>
            public const string ERROR_MSG = "<color=red>入力された値が不正です</color>";
        }
    }

    //==================================
    // ボタン文言
    //==================================
    public class BUTTON
    {
        /// <summary>
        /// Generic button captions with no placeholders.
        /// </summary>
        public const string DONE = "決定";
        public const string CANCEL = "キャンセル";
        public const string YES = "はい";
        public const string NO = "いいえ";
        public const string NONE = "なし";
        public const string CLOSE = "閉じる";
    }

    //==================================
    // コンペティション 
    //==================================
    public class COMPETITION
    {
        /// <summary>
        /// Fixed text with no placeholders.
        /// </summary>
        public const string ALL_ORDER_UNSELECTED = "全てのカードの順番が選択されていません。";
    }

    //==================================
    // トレーニング
    //==================================
    public class TRAINING
    {
        // トレーニングランキング報酬通知
        public const string REWARD_NOTICE = "ランキング報酬が付与されました。\nプレゼントBOXをご確認ください";
        // スタミナ２倍化説明文
        public const string STAMINA_DOUBLE_MAGNIFICATION = "２倍にすると、トレーニングによって\n得られるアイテム数や経験値が倍増します。";
        // スタミナ２倍化できない説明文
        public const string STAMINA_NO_MAGNIFICATION = "２倍を選択することはできません。";
    }

    //==================================
    // 共通
    //==================================
    public class COMMON
    {
        // 不足メッセージ
        public const string SHORTAGE_GOLD = "ゴールドが足りません";
        /// <summary>
        /// COMMON.SHORTAGE_RANK has no trailing "。", while ROOM.SHORTAGE_RANK has one.
        /// SHORTAGE_CRYSTAL matches MODAL.SHOP.WARNING_NOT_ENOUGH_CRYSTAL.
        /// </summary>
        public const string SHORTAGE_RANK = "ユーザーランクが足りません";
        public const string SHORTAGE_CRYSTAL = "クリスタルが足りません";
        public const string SHORTAGE_PAID_CRYSTAL = "有償クリスタルが足りません";
        public const string SHORTAGE_STAMINA = "スタミナが足りません";

        // 単位
        public const string EXP_1 = "EXP";
        /// <summary>
        /// EXP_1/EXP_2 and UNIT_GOLD_1/UNIT_GOLD_2 are short and long alternatives for the same
        /// unit.
        /// </summary>
        public const string EXP_2 = "経験値";
        public const string TRUST = "親密度";
        public const string UNIT_GOLD_1 = "G";
        public const string UNIT_GOLD_2 = "ゴールド";
        public const string UNIT_CRYSTAL = "個";
        /// <summary>
        /// UNIT_KIND with 3 gives "3種". UNIT_COUNT uses an ASCII x, so 5 gives "x5".
        /// </summary>
        public const string UNIT_KIND = "{0}種";
        public const string UNIT_COUNT = "x{0}";

        // レベル
        public const string FORMAT_LEVEL = "LV.{0}";
        /// <summary>
        /// Fixed replacement for FORMAT_LEVEL that keeps its "LV." prefix.
        /// </summary>
        public const string LEVEL_MAX = "LV.MAX";
    }

    //==================================
    // Room
    //==================================
    public class ROOM
    {
        /// <summary>
        /// Several of these notices contain \n, which splits them over two lines.
        /// </summary>
        public const string ROOM_SHOP_ITEM_DEFAULT_NOTICE = "購入できません";
        public const string ROOM_SHOP_ITEM_LEVEL_NOTICE = "レベルが\n足りません";
        public const string ROOM_SHOP_ITEM_MONEY_NOTICE = "ゴールドが\n足りません";
        public const string ROOM_SHOP_ITEM_STONE_NOTICE = "クリスタル\nが足りません";
        public const string ROOM_SHOP_ITEM_MAX_NOTICE = "購入上限です";
        public const string ROOM_SHOP_ITEM_SOLDOUT_NOTICE = "売り切れました";
        public const string ROOM_SHOP_ITEM_BULK_MAX_NOTICE = "まとめて購入\n上限です";
        public const string ROOM_STORAGE_ITEM_SALE_MAX_NOTICE = "まとめて売却\n上限です";
        public const string ROOM_SHOP_ITEM_STORAGE_MAX_NOTICE = "倉庫上限です";
        /// <summary>
        /// The % sits outside the braces, so it is literal and not the percent specifier; 20 gives
        /// "20%OFF".
        /// </summary>
        public const string ROOM_SHOP_SALE_OFF = "{0}%OFF";
        public const string ROOM_SHOP_MODAL_TITLE = "ショップ選択";

        // 時間等の単語群
        public const string DAYS = "日";
        /// <summary>
        /// Single words with no placeholders, so any remaining-time text has to be joined from
        /// them.
        /// </summary>
        public const string HOURS = "時間";
        public const string MINUTES = "分";
        public const string SECONDS = "秒";
        public const string AFTER = "あと";
        public const string LEVEL_UP_FINISHED = "レベルアップが完了しました！";
        /// <summary>
        /// One argument, the required rank.
        /// </summary>
        public const string NEED_RANK = "ユーザーランク{0}以上";
        public const string SHORTAGE_RANK = "ユーザーランクが足りません。";
        public const string ITEM_DROP_RESULT = "アイテムGET!!";

        //収納の不可コメント
        public const string IMPOSSIBLE_LEVEL_UP_STORAGE = "選択中の家具にレベルアップ中の家具が含まれるため、収納することができません。";
        // 家具まとめて収納コメント
        public const string IMPOSSIBLE_MULTIPLE_STORAGE = "※一部の家具が収納されませんでした。";
        /// <summary>
        /// One argument, the number of items stored.
        /// </summary>
        public const string MULTIPLE_STORAGE_RESULT = "{0}件の家具を収納しました。";
        
    
        /// <summary>
        /// Size pieces with no placeholders. GRID_CONNECTION is the full-width ×, unlike the ASCII
        /// x in ROOM_TEMP.ROOM_SIZE_FORMAT.
        /// </summary>
        public const string GRID_SUFFIX = "マス";
        public const string GRID_CONNECTION = "×";
        /// <summary>
        /// These suffixes begin with a particle or verb, so they only read correctly after a date
        /// or item name.
        /// </summary>
        public const string ROOM_SHOP_TIMELIMIT_NOTICE = "まで購入可能";
        public const string ROOM_SHOP_PURCHASE_CONFIRM_SET = "を設置して購入しますか？";
        public const string ROOM_SHOP_PURCHASE_CONFIRM_STORAGE = "を購入して収納しますか？";
        public const string PURCHASE_END_DATE_PREFIX = "あと";
        /// <summary>
        /// Each argument is zero-padded to at least two digits, so 5 and 7 give "05:07", while 125
        /// stays "125". The D specifier accepts only integral types; a double or decimal argument
        /// throws FormatException.
        /// </summary>
        public const string PURCHASE_END_DATE_FORMAT = "{0:D2}:{1:D2}";
        public const string PURCHASE_END_DATE_SUFFIX = "日";
        /// <summary>
        /// ASCII text, not a Japanese word.
        /// </summary>
        public const string ROOM_SHOP_CATEGORY_ALL = "ALL";
        public const string DEPENDENT_USER_RANK = "ユーザーランクに依存します。";
    }

    //==================================
    // Avater
    //==================================
    public class CHARA
    {
        /// <summary>
        /// One argument, the held count.
        /// </summary>
        public const string ITEM_HAVE_COUNT = "所持数：{0}";
        /// <summary>
        /// Adds group separators from the current culture, so 12345 gives "12,345". The final 0
        /// forces a digit, so zero gives "0" rather than an empty string.
        /// </summary>
        public const string NEED_TRUST_EXP = "{0:#,0}";
        public const string ERROR_ITEM_NOT_SELECT = "アイテムが選択されていません。";
        /// <summary>
        /// The argument sits on the first line and the question follows after \n.
        /// </summary>
        public const string CONFIRM_EXEC_ITEM_PRESENT = "{0}\nにアイテムをプレゼントしますか？";
        /// <summary>
        /// GET_TRUST_EXP takes the points gained, and TRUST_RANK_UP takes the new rank.
        /// </summary>
        public const string GET_TRUST_EXP = "親密度が{0}pt上昇しました。";
        public const string TRUST_RANK_UP = "ランクが{0}にアップしました。";

        // シフト
        public const string SHIFT_NUMBER = "店員{0}";
        /// <summary>
        /// SHIFT_NUMBER with 1 gives "店員1". SHIFT_ROOM_NAME takes a room name.
        /// </summary>
        public const string SHIFT_ROOM_NAME = "{0}に出勤中";
        public const string ERROR_SHIFT_NOT_REMOVE = "最低でも一人設置してください。";
    }

    public class CARD
    {
        public const string SET_DECK_MESSAGE = "タップでカード変更";
        public const string SET_MAIN_DECK_MESSAGE_NOTATION = "設定しました";
        public const string SET_MAIN_DECK_TITLE = "メインデッキに設定";
        public const string SET_MAIN_DECK_MESSAGE_NOCARD = "デッキにカードがセットされていません。";
        public const string SET_MAIN_DECK_MESSAGE_ALREADY = "既にメインデッキに設定されています";
        public const string DECK_EDIT_TITLE = "デッキ編集";
        /// <summary>
        /// The deck-1 texts are fixed and take no deck number.
        /// </summary>
        public const string DECK_DELETE_DECK1_LEADER_MESSAGE = "デッキ1のリーダカードは外すことができません";
        public const string DECK_RESET_TITLE = "デッキリセット";
        public const string DECK_RESET_MESSAGE_DECK1 = "デッキ1はリセットできません。";
        public const string DECK_RESET_MESSAGE_NOCARD = "デッキにカードがないため、リセットできません。";
        public const string DECK_RESET_MESSAGE_CONFIRM = "デッキをリセットしますか？";

        public const string CARD_CHANGE_MODAL_PROFILE = "お気に入り変更確認";
    }

    public class GACHA
    {
        public const string EXEC_GACHA = "まわす";
        /// <summary>
        /// Two arguments: the daily limit and the paid-crystal price. {1:#,##0} turns 3000 into
        /// "3,000".
        /// </summary>
        public const string DAILY_LIMITED_PAID_CRYSTAL = "1日{0}回限定\n有償クリスタル {1:#,##0}個";
        /// <summary>
        /// EXEC_SINGLE_GACHA and EXEC_SUCCESSION_GACHA each take the draw count.
        /// </summary>
        public const string EXEC_SINGLE_GACHA = "{0}回まわす";
        public const string EXEC_SUCCESSION_GACHA = "{0}回連続";
        public const string DAILY_FREE_GOLD_GACHA = "1日1回無料";
        /// <summary>
        /// Two arguments, rarity and percentage, separated by a full-width space; the % is literal.
        /// </summary>
        public const string RATIO_CARD_RARITY = "レア度：{0}　{1}%";
        public const string RATIO_ITEM = "アイテム　{0}%";

        //オーダー実行確認モーダル
        public const string CONSUME_COUNT_CRYSTAL = "必要クリスタル{0:#,##0}個";
        /// <summary>
        /// All of these use #,##0, so 1234567 gives "1,234,567" and zero gives "0". Separators
        /// follow the current culture.
        /// </summary>
        public const string CONSUME_COUNT_PAID_CRYSTAL = "必要有償クリスタル{0:#,##0}個";
        public const string CONSUME_COUNT_GOLD = "必要ゴールド{0:#,##0}ゴールド";
        public const string HAVING_COUNT_PAID_CRYSTAL = "有償クリスタル所持数{0:#,##0}個";
        public const string HAVING_COUNT_FREE_CRYSTAL = "無償クリスタル所持数{0:#,##0}個";
        public const string HAVING_COUNT_GOLD = "所持ゴールド{0:#,##0}ゴールド";
        public const string PAY_CRYSTAL = "クリスタルを購入";
        public const string ORDER = "オーダーする";

        //オーダー実行確認モーダル(エラー)
        public const string PLAY_CHECK_MODAL_ERROR = "オーダー実行確認";
        public const string ALREADY_REACHED_DRAW_LIMIT = "すでに上限回数に達しています";
        /// <summary>
        /// Fixed single-character markers. SIGN_NONE is a long-vowel mark, not a hyphen.
        /// </summary>
        public const string SIGN_CIRCLE = "○";
        public const string SIGN_NONE = "ー";

        public const string FORMAT_ORDER = "{0}オーダー";
        /// <summary>
        /// Two arguments: the currency name and the count.
        /// </summary>
        public const string FORMAT_EXEC_ORDER_CRYSTAL = "{0}を{1}個消費して\nオーダーを行いますか？";
        public const string ATTENTION_DISCOUNT_ORDER = "※この割引オーダーは1日1回です。\nリセットは毎朝0時に行われます。";

        //オーダー実行モーダル(エラー)
        public const string FORMAT_ITEM_HAVE = "所持{0}";
        /// <summary>
        /// FORMAT_COUNT_UNIT with 10 gives "10個". The following two texts take an item or currency
        /// name.
        /// </summary>
        public const string FORMAT_COUNT_UNIT = "{0}個";
        public const string ATTENTION_SHORTAGE_ITEM = "所持{0}が不足しています。";
        public const string INFO_ORDER = "このオーダーは{0}で行うことができます。";
        /// <summary>
        /// The two arguments are joined with nothing in between, so any spacing or unit must come
        /// with the arguments themselves.
        /// </summary>
        public const string FORMAT_EXEC_ORDER_GOLD = "{0}{1}でオーダーを行いますか？";
        public const string EXEC_ORDER_FREE_GOLD = "1日1回無料オーダーを行いますか？";
    }

    public class INQUIRY
    {
        /// <summary>
        /// Each label ends in a full-width colon, so the value is appended after it.
        /// </summary>
        public const string INQUIRY_MAIL = "返信メールアドレス：";
        public const string INQUIRY_TYPE = "種別：";
        public const string INQUIRY_TIME = "発生日時：";
        public const string INQUIRY_DEVICE_NAME = "機種名：";
        /// <summary>
        /// The 800-character limit appears only in this text. The trailing \n puts the input below
        /// the heading.
        /// </summary>
        public const string INQUIRY_CONTENT = "お問い合わせ内容(800文字以内)\n";
        /// <summary>
        /// Multi-line notice with no placeholders, shown as it stands.
        /// </summary>
        public const string INQUIRY_CAUTION = "ご注意\n＊ご回答まで日数をいただく場合がございます。\n＊ご回答は「kakupuri-support@mail.example」より差し上げます。\n＊ドメイン指定されている方は設定をお願いいたします。\n[サポート対応時間]\n月曜日から金曜日（祝日を除く）\n10:00から17:00";
    }

    public class RECEPTION
    {
        /// <summary>
        /// One argument, the customer's name.
        /// </summary>
        public const string LEAVE_CUSTOMER = "{0}は退店してしまいました。";
        /// <summary>
        /// Each bonus text uses one hex colour twice, around the attribute and the multiplier. The
        /// 1.5 is fixed text, not a placeholder, so it does not follow any value computed at run
        /// time.
        /// </summary>
        public const string ATTRIBUTE_BONUS_SWEET = "接客時<color=#ff5fb0>SWEET属性</color>の店員のエール値が<color=#ff5fb0>1.5倍</color>";
        public const string ATTRIBUTE_BONUS_BITTER = "接客時<color=#009bff>BITTER属性</color>の店員のエール値が<color=#009bff>1.5倍</color>";
        public const string ATTRIBUTE_BONUS_FRESH = "接客時<color=#ffc000>FRESH属性</color>の店員のエール値が<color=#ffc000>1.5倍</color>";
        public const string ATTRIBUTE_BONUS_ALL = "接客時<color=#a0a0a0>全属性</color>の店員のエール値が<color=#a0a0a0>1.5倍</color>";
    }

    /// <summary>
    /// プロフィール
    /// </summary>
    public class PROFILE
    {
        /// <summary>
        /// Validation messages with no placeholders.
        /// </summary>
        public const string USER_NAME = "ユーザー名が入力されていません。";
        public const string STORY_NAME = "ストーリー名が入力されていません。";
        public const string BAR_NAME = "店名が入力されていません。";
        public const string COMMENT = "あいさつが入力されていません。";
        /// <summary>
        /// IS_EVOLVED_TITLE is the title and IS_EVOLVED the message for the same check.
        /// </summary>
        public const string IS_EVOLVED_TITLE = "カード絵設定";
        public const string PROFILE_SET = "お気に入りカードを設定してください。";
        public const string IS_EVOLVED = "カードが覚醒していません";
    }

    /// <summary>
    /// ストーリー共通文言
    /// </summary>
    public class STORY
    {
        /// <summary>
        /// Two arguments: the episode number and the title, which goes on the next line. With 3 and
        /// a title, this gives "第3話\n" followed by the title.
        /// </summary>
        public const string FORMAT_TITLE_NORMAL = "第{0}話\n{1}";
        /// <summary>
        /// Same two-line layout but without the episode wording.
        /// </summary>
        public const string FORMAT_TITLE_CHARA_CARD = "{0}\n{1}";
        /// <summary>
        /// A fixed run of five full-width question marks.
        /// </summary>
        public const string TITLE_SECRET = "？？？？？";
    }

    public class TAKE_OVER
    {
        public const string CONFIRMATION_MODAL_TITLE = "確認";
        /// <summary>
        /// Fixed text with no placeholders.
        /// </summary>
        public const string MISSMATCH = "IDまたはパスワードが一致しません";
        /// <summary>
        /// Multi-line confirmation in which a red span wraps the cross-platform warning.
        /// </summary>
        public const string CHECK_CONNECT = "データ引き継ぎを行います。\n\n<color=red>異なるOS間（iOS/Android）でデータ引き継ぎを行った場合、\n有償クリスタルを引き継ぐことはできません</color>\n\n本当によろしいですか？";
        public const string CONNECTED = "連携しました。\n一度ログイン画面に戻ります。";
        public const string CHECK_CHANGE_PASSWORD = "パスワードを変更しますか？";
        public const string CHANGED_PASSWORD = "パスワードを変更しました";
        public const string CHECK_CREATE_ID = "カクプリIDを作成しますか？";
    }

    public class UNLOCK
    {

    }

    /// <summary>
    /// 改築
    /// </summary>
    public class ROOM_TEMP
    {
        public const string PAY_CRYSTAL = "クリスタル購入";
        public const string PLACEMENT_ERROR = "設置エラー";
        public const string PLACEMENT_LIMIT = "設置上限に達してます。";

        //倉庫モーダル
        public const string STORAGE_TITLE = "倉庫";
        /// <summary>
        /// The first two are headings and the last two are per-item notes for the same two cases.
        /// </summary>
        public const string STORAGE_WARNING_RARE = "今後手に入らない家具";
        public const string STORAGE_WARNING_LEVEL_UP = "レベルが上がっている家具";
        public const string STORAGE_WARNING_INFO_RARE = "手に入らない家具です";
        public const string STORAGE_WARNING_INFO_LEVEL_UP = "レベルが上がっています";

        // 改築モーダル
        public const string ITEM_SIZE_FORMAT_FLOOR = "幅{0}×奥行き{1}×高さ{2}";
        /// <summary>
        /// Positional order is width, depth, height, and the wall format takes only width and
        /// height. The colon in the border format sits outside the braces, so it stays literal.
        /// </summary>
        public const string ITEM_SIZE_FORMAT_WALL = "壁幅{0}×高さ{1}";
        public const string ITEM_SIZE_FORMAT_BORDER = "壁幅{0}×奥行き{1}×高さ:{2}";
        public const string ITEM_PLACE_FLOOR = "床";
        public const string ITEM_PLACE_WALL = "壁";

        // ルーム拡張
        public const string ROOM_EXTEND_TITLE = "BAR 拡張";
        public const string ROOM_EXTEND_SUCCESS = "BAR を拡張しました";
        /// <summary>
        /// Two arguments, the room's two dimensions joined by an ASCII x; 6 and 8 give "6マスx8マス".
        /// </summary>
        public const string ROOM_SIZE_FORMAT = "{0}マスx{1}マス";
        public const string ROOM_SIZE_ALREADY_MAX = "すでに最大サイズです";

        // プリセットセーブ
        public const string PRESET_DEFAULT_NAME = "お気に入り {0}";
        public const string PRESET_SAVE_SELECT_TITLE = "BAR お気に入り保存";
        public const string PRESET_SAVE_SELECT_MESSAGE = "保存場所を選んでください";
        public const string PRESET_LOAD_SELECT_TITLE = "BAR お気に入り読み込み";
        public const string PRESET_LOAD_TITLE = "BAR 読み込み";
        public const string PRESET_LOAD_SELECT_MESSAGE = "どのセットを設置しますか？";
        /// <summary>
        /// One argument, the name of the loaded set.
        /// </summary>
        public const string PRESET_LOADED_MESSAGE = "{0}を設置しました";
        /// <summary>
        /// Fixed texts with no placeholders. The storage-full message breaks after its first
        /// clause.
        /// </summary>
        public const string PRESET_LOAD_INVALID_ROOM_SIZE = "お気に入りセットよりもルームが小さいため家具を設置できません。";
        public const string PRESET_LOAD_STORAGE_OVER = "倉庫に空きがないため、\nお気に入りの読み込みができませんでした。";

        public const string STORAGE = "収納";
        public const string MULTIPLE_STORAGE_TITLE = "まとめて収納";
        public const string STORAGE_LIMIT = "倉庫上限に達しているため、収納できません。";
        public const string STORAGE_FAILED = "倉庫に収納できない家具が含まれていたため、\n収納できませんでした。";
        /// <summary>
        /// The whole text is wrapped in one hex-coloured span.
        /// </summary>
        public const string CONTAINS_CANNOT_STORAGE_ITEM = "<color=#ff2842>収納できない家具が含まれています</color>";

        //宅配便
        public const string DELIVERY_ARRIVED = "宅配便が届きました！";
        /// <summary>
        /// Fixed texts for the delivery modal.
        /// </summary>
        public const string GET_ITEM = "アイテムを獲得ました！";
        public const string RECEIVE_ITEM_BUTTON = "受け取る";

        //他ユーザー訪問
        public const string ORDERED_TITLE = "注文済み";
        public const string ORDER_LIMIT_TITLE = "注文上限";
        /// <summary>
        /// The once-per-day rule appears here only as text.
        /// </summary>
        public const string ORDERED_MESSAGE = "同じオーナーのBARに\n注文は1日1回できます";
        public const string ORDER_LIMIT_MESSAGE = "1日の注文可能回数が上限に達したため\nこれ以上注文することはできません";
        public const string VISIT_FROM_ORDER_HISTORY = "このユーザーの BAR を視察しますか？";
        /// <summary>
        /// Used as a DateTime format string, not with string.Format; the literal Japanese prefix
        /// passes through unchanged, and HH gives 24-hour time.
        /// </summary>
        public const string ORDER_HISTORY_DATE_FORMAT = "注文日 MM/dd HH:mm";

        // クリスタルショップ系文言
        public const string SHOP_PURCHASE_ITEM_SET = "を設置して購入しました";
        /// <summary>
        /// Begins with a particle, so the item name has to be placed before it.
        /// </summary>
        public const string SHOP_PURCHASE_ITEM_STORAGE = "を購入して収納しました";

        //店員選択コメント
        public const string ORDER_AVATAR_SELECT = "注文する店員を選択してください";
        public const string GIVE_GIFTS_AVATAR_SELECT = "店員をタップすると\nギフトを渡すことができます";

        public const string BAR_STORY = "BAR ストーリー";
        /// <summary>
        /// One argument, shown on the first line before the confirmation.
        /// </summary>
        public const string PLAY_BAR_STORY_CONFIRM = "{0}の\nBAR ストーリーを再生します。\n\nよろしいですか？";
    }

    public class MINIGAME
    {

        /// <summary>
        /// Inside MINIGAME the simple name MODAL resolves to this nested class rather than
        /// DEFINE_MESSAGE.MODAL.
        /// </summary>
        public class MODAL
        {
            /// <summary>
            /// One argument, the name of the interrupted game.
            /// </summary>
            public const string BREAK_DATA_CHECK = "{0}の中断情報があります。\n再開しますか？";
        }

    }
    /// <summary>
    /// NetworkEngine部分の文言はここで管理
    /// </summary>
    public static class ACCESS
    {
        /// <summary>雑なタイムアウトメッセージ</summary>
        public const string NETWORK_TIMEOUT_MESSAGE = "通信がタイムアウトしました。";
        /// <summary>雑な通信エラーメッセージ</summary>
        public const string NETWORK_ERR_MESSAGE = "通信エラーが発生しました。";
        /// <summary>サーバエラーメッセージ</summary>
        public const string SERVER_ERR_MESSAGE = "通信エラーが発生しました。";
        /// <summary>通信用のリトライボタン文言</summary>
        public const string RETRY_BTN = "リトライ";
        /// <summary>通信用の終了ボタン文言</summary>
        public const string RESUME_BTN = "諦める";
        /// <summary>
        /// ACCESS is declared static, unlike the other groups. CLOSE has the same text as
        /// BUTTON.CLOSE, and NETWORK_ERR_MESSAGE and SERVER_ERR_MESSAGE share one text, so the
        /// strings alone cannot tell them apart.
        /// </summary>
        public const string CLOSE = "閉じる";
    }
}
