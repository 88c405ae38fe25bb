/*
 * Holds the player's display language and turns it into UI strings for a Unity game. On Start it
 * reads the saved language index from PlayerPrefs, or picks one from the device's system language
 * on a first run. It then fills the linked Text components and asks UIManager to refresh its own
 * text. CycleLanguage moves to the next language, saves it and refills the same components. Most
 * getters switch on the current language and either index a per-language string array or return an
 * inline literal, with English in the default branch. Other scripts reach the object through the
 * static instance set in Awake.
 */
using System.Linq.Expressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every per-language array in this class is parallel across languages. An index that means one
/// thing in the English array must mean the same thing in each translation, or a lookup returns the
/// wrong label.
/// </summary>
public class LanguageManager : MonoBehaviour
{

    #region Instance
    /// <summary>
    /// Assigned by the first LanguageManager to run Awake. Other scripts read strings through it,
    /// so they depend on this object having woken before they call in.
    /// </summary>
    public static LanguageManager instance;
    #endregion

    /// <summary>
    /// Starts at the enum's default value until Start assigns it. Its integer value is used
    /// directly as an array index (TapToRetry_All) and as the PlayerPrefs value.
    /// </summary>
    SupportLanguage currentLanguage;
    public Text TapToRetryText;
    /// <summary>
    /// Slot i receives trunk skin name i in SetStaticText. The array must not be longer than the 21
    /// entries in each TreeSkin_ array.
    /// </summary>
    public Text[] TreeSkinTexts;
    /// <summary>
    /// Slot i receives bud skin name i. The array must not be longer than the 16 entries in each
    /// BudSkin_ array.
    /// </summary>
    public Text[] BudSkinTexts;

    public Text NoticeGemLack;

    /// <summary>
    /// Slot i is filled from GameManager's collectible i, so the collectible list must have at
    /// least as many entries as this array.
    /// </summary>
    public Text[] collTexts;

    /// <summary>
    /// Indexed by (int)currentLanguage, not by a switch. The nine entries must follow the
    /// declaration order of SupportLanguage; adding or reordering a language means updating this
    /// array to match.
    /// </summary>
    string[] TapToRetry_All =
{
    "Tap To Retry","탭하여 다시 하기","再試行するにはタップして","點擊重試","点击重试","Toque para tentar novamente","Presiona para volver a intentar","Tekan Untuk Coba lagi","Попробуй еще раз"
};

    /// <summary>
    /// Indexed by skin number from GetSkinName. Index 0 is the random choice, and the 21 entries
    /// line up with the trunk skin list elsewhere in the game.
    /// </summary>
    string[] TreeSkin_Eng = { "Random", "Spin Tree", "Spring", "Summer", "Fall", "Winter", "ButterFly", "DimCircle", "Gem", "Gingko", "Icon", "Money", "Real",
"White Xmas","Spikey","Light","Gold Xmas","Candy Cane","Mayflower","Heart","Fireworks"};
    string[] TreeSkin_Kor = { "무작위", "스핀 트리", "봄", "여름", "가을", "겨울", "나비", "희미한 원", "보석", "은행잎", "아이콘", "돈", "현실적",
"화이트 크리스마스","뾰족","빛","골드 크리스마스","캔디 케인","메이플라워","하트","불꽃놀이"};
    string[] TreeSkin_Jap = { "ランダム", "Spin Tree", "春", "夏", "秋", "冬", "バタフライ", "DimCircle", "宝石", "銀杏", "アイコン", "お金", "リアル",
"クリスマス","フック側","光","ゴールドクリスマス","キャンディケーン","メイフラワー","ハート","花火"};
    string[] TreeSkin_CHN_tr = { "隨機", "Spin Tree", "彈簧", "夏季", "秋季", "冬季", "蝴蝶", "DimCircle", "寶石", "銀杏", "圖標", "錢", "真實",
"聖誕","Spikey","光","金子聖誕節","糖果手杖","五月花","心","煙花"};
    string[] TreeSkin_CHN_sp = { "随机", "Spin Tree", "弹簧", "夏季", "秋季", "冬季", "蝴蝶", "DimCircle", "宝石", "银杏", "图标", "钱", "真实",
"圣诞","Spikey","光","金子圣诞节","糖果手杖","五月花","心","烟花"};
    string[] TreeSkin_Portuguese = { "Aleatória", "Spin Tree", "Primavera", "Verão", "Cair", "Inverno", "Borboleta", "DimCircle", "Gema", "Gingko", "Ícone", "Dinheiro", "Real",
"Natal","spikey","Leve","Ouro de Natal","bastão de doces","mayflower","Coração","Fogos de artifício"};
    string[] TreeSkin_Spanish = { "Aleatorio", "Spin Tree", "Primavera", "Verano", "Otoño", "Invierno", "Mariposa", "DimCircle", "Joya", "gingko", "Icono", "Dinero", "Real",
"Navidad","puntiagudas","Ligero","Navidad de oro","bastón de caramelo","muguete","Corazón","Fuegos artificiales"};
    string[] TreeSkin_Indonesian = { "Acak", "Spin Tree", "Musim semi", "Musim panas", "Jatuh", "Musim dingin", "ButterFly", "DimCircle", "permata", "gingko", "icon", "Uang", "Nyata",
"Hari Natal","spikey","Cahaya","emas natal","candy Cane","Mayflower","Jantung","Kembang api"};
    string[] TreeSkin_Russian = { "Случайные", "Spin Tree", "Весна", "Лето", "Осень", "Зима", "ButterFly", "DimCircle", "Драгоценный камень", "Гинкго", "Значок", "Деньги", "Real",
"Рождество","Spikey","Легкий","Золото рождественские","конфета","Mayflower","Сердце","Фейерверк"};
    /// <summary>
    /// Indexed by bud skin number. All nine BudSkin_ arrays hold 16 entries in the same order.
    /// </summary>
    string[] BudSkin_Eng = { "Random", "Spin Tree", "Azalea", "Rose", "Sunflower", "Camellia", "Tree-topper", "Blue Rose", "Yellow Rose", "Purple Flower", "Orange Flower", "Morning Glory", "Yellow Flower", "Red-violet", "Bluegrass", "Cactus" };
    string[] BudSkin_Kor = { "무작위", "스핀 트리", "진달래", "장미", "해바라기", "동백", "크리스마스스타", "푸른 장미", "노란 장미", "보라꽃", "주황꽃", "나팔꽃", "노랑꽃", "자주빛꽃", "파랑꽃", "선인장" };
    string[] BudSkin_Jap = { "ランダム", "Spin Tree", "つつじ", "ローズ", "ひまわり", "カメリア", "クリスマスの星", "ブルーローズ", "イエローローズ", "紫の花", "オレンジフラワー", "朝顔", "黄色の花", "赤紫色", "ブルーグラス", "カクタス" };
    string[] BudSkin_CHN_tr = { "隨機", "Spin Tree", "映山紅", "玫瑰", "向日葵", "茶花", "聖誕節星", "藍色玫瑰", "黃色玫瑰", "紫色花", "橙色花", "喇叭花", "黃花", "紅紫色", "藍草", "仙人掌" };
    string[] BudSkin_CHN_sp = { "随机", "Spin Tree", "映山红", "玫瑰","向日葵", "茶花", "圣诞节星", "蓝色玫瑰", "黄色玫瑰", "紫色花", "橙色花", "喇叭花", "黄花", "红紫色", "蓝草", "仙人掌" };
    string[] BudSkin_Portuguese = { "Aleatória", "Spin Tree", "Azalea", "Rosa", "Girassol", "Camélia", "Estrela de Natal", "Rosa Azul", "rosa amarela", "Flor roxa", "Flor alaranjada", "Glória da manhã", "Flor amarela", "Vermelho-violeta", "Bluegrass", "Cacto" };
    string[] BudSkin_Spanish = { "Aleatorio", "Spin Tree", "Azalea", "Rosa", "Girasol", "Camelia", "Estrella de Navidad", "Rosa azul", "Rosa amarilla", "Flor Purpura", "Flor naranja", "Gloria de la mañana", "Flor amarilla", "Rojo violáceo", "Bluegrass", "Cactus" };
    string[] BudSkin_Indonesian = { "Acak", "Spin Tree", "azalea", "Mawar", "Bunga matahari", "Bunga kamelia", "bintang Natal", "Mawar biru", "Yellow Rose", "Purple Flower", "oranye Bunga", "Morning Glory", "Bunga kuning", "Red-violet", "Rumput biru", "Kaktus" };
    string[] BudSkin_Russian = { "Случайные", "Spin Tree", "Азалия", "Роза", "Подсолнечник", "Камелия", "Рождественская звезда", "Голубая роза", "Желтая роза", "Фиолетовый цветок", "Оранжевый цветок", "Morning Glory", "Желтый цветок", "Красно-фиолетовые", "мятлик", "Кактус" };


    /// <summary>
    /// Index 0 is a general error, index 1 a sign-in service error and index 2 a cancellation.
    /// GetErrorMsg passes its errorCode straight in as this index.
    /// </summary>
    string[] NoticeError_Eng = { "Error !","GPGS Error", "Canceled" };
    string[] NoticeError_Kor = { "에러가 발생하였습니다!", "구글플레이게임서비스 로그인에 문제가 생겼습니다.", "취소하였습니다" };
    string[] NoticeError_Jap = { "エラー！", "GPGSエラー", "キャンセル" };
    string[] NoticeError_CHN_tr = { "錯誤！", "GPGS錯誤", "取消" };
    string[] NoticeError_CHN_sp = { "错误！", "GPGS错误", "取消" };
    string[] NoticeError_Portuguese = { "Erro!", "Erro BPM", "Cancelado" };
    string[] NoticeError_Spanish = { "Error", "BPM error", "Cancelado" };
    string[] NoticeError_Indonesian = { "Kesalahan!", "GPGS Kesalahan", "Dibatalkan" };
    string[] NoticeError_Russian = { "Ошибка !", "ООБ Ошибка", "Отменено" };

    /// <summary>
    /// Only English and Korean versions exist. GetLvNotice picks one entry at random for each call.
    /// </summary>
    string[] lvNotice_Eng = { "\"Nice Tree!\"","\"Cool!\"", "\"Endless!\"", "\"Wow!\"" };
    string[] lvNotice_Kor = { "\"멋진 나무군요!\"","\"대단합니다!\"", "\"끝없이 자라는군요!\"", "\"와우!\"" };



  /// <summary>
  /// Index 0 is an empty string, returned for any collectible id GetCollectibleName does not map.
  /// Indexes 1 to 18 follow the id mapping in that method, and all nine language arrays hold 19
  /// entries.
  /// </summary>
  string[] Collectible_Eng =
    {
        "", "Clouds","DarkClouds","RainbowCloud","Holly blue", "Small White","Swallowtail","Sleepy Orange","Monarch butterfly",
        "Sparrow", "Bluebird","Yellowthroat", "Woodpecker", "Chipmunk", "Squirrel", "Treecreeper" ,
        "Airplane","Satellite","UFO"
    };

    string[] Collectible_Kor =
{
        "", "구름","먹구름","무지개 구름","부전나비", "배추흰나비","호랑나비","검은테남방노랑나비","황제나비",
        "참새", "파랑새","노랑목솔새", "딱따구리", "다람쥐", "청설모", "나무발바리",
        "비행기","인공위성","UFO"
    };

    string[] Collectible_Jap =
{
        "", "雲","暗雲","虹の雲","青ホリー", "小さな白いです","アゲハ","スリーピーオレンジ","モナーク蝶",
        "スズメ", "青い鳥","アメリカムシクイ", "キツツキ", "シマリス", "リス", "キバシリ科",
        "飛行機","衛星","UFO"
    };

    string[] Collectible_CHN_tr =
{
        "", "雲彩","烏雲","彩虹","霍莉藍色", "小白色","燕尾","困橙","帝王蝶",
        "麻雀", "藍鶇","黃喉", "啄木鳥", "花栗鼠", "松鼠", "Treecreeper",
        "飛機","衛星","飛碟"
    };

    string[] Collectible_CHN_sp =
{
        "", "云彩","乌云","彩虹","霍莉蓝色", "小白色","燕尾","困橙","帝王蝶",
        "麻雀", "蓝鸫","黄喉", "啄木鸟", "花栗鼠", "松鼠", "Treecreeper",
        "飞机","卫星","飞碟"
    };

    string[] Collectible_Portuguese =
{
        "", "Nuvens","Nuvens escuras","Arco Iris ","Holly azul", "Branco pequeno","cauda de andorinha","Sonolento Orange","Borboleta monarca",
        "Pardal", "Pássaro azul","Yellowthroat", "Pica-pau", "Esquilo", "Esquilo", "Treecreeper",
        "Avião","Satélite","UFO"
    };

    string[] Collectible_Spanish =
{
        "", "Las nubes","Nubes oscuras","arco iris","Acebo azul", "Pequeño blanco","cola de golondrina","Naranja soñolienta","Mariposa monarca",
        "Gorrión", "Azulejo","yellowthroat", "Pájaro carpintero", "ardilla", "Ardilla", "treecreeper",
        "Avión","Satélite","OVNI"
    };

    string[] Collectible_Indonesian =
{
        "", "awan","Awan gelap","Pelangi ","Holly biru", "Kecil Putih","Swallowtail","Mengantuk Orange","Kupu-kupu raja",
        "Burung gereja", "Blue Bird","Yellowthroat", "Burung pelatuk", "Chipmunk", "Tupai", "Treecreeper",
        "Pesawat terbang","Satelit","BENDA TERBANG ANEH"
    };

    string[] Collectible_Russian =
{
        "", "Облака","Темные облака","Радуга","Холли синий", "Маленький белый","Махаон","Сонный Оранжевый","Бабочка монарх",
        "Воробей", "Bluebird","Масковые Певуны", "Дятел", "Бурундук", "Белка", "пищуховые",
        "Самолет","Спутник","НЛО"
    };
  

    /// <summary>
    /// Indexed by (int)CollectibleType, with four patterns. Each pattern keeps a {0} placeholder
    /// that a caller fills with the collectible name through string.Format. The second entry is the
    /// bare name.
    /// </summary>
    string[] CllcMOD_Eng =
    {
        "{0} on a Branch","{0}","{0} on a Trunk","{0} on a Tree"
    };

    string[] CllcMOD_Kor =
    {
        "가지 위의 {0}","{0}","둥치 위의 {0}","나무 위의 {0}"
    };

    string[] CllcMOD_Jap =
    {
         "{0}支店に","{0}","{0}トランク上で","{0}の木に"
    };

    string[] CllcMOD_CHN_tr =
    {
        "{0}在分支","{0}","{0}在一個Trunk","{0}在樹上"
    };

    string[] CllcMOD_CHN_sp =
    {
        "{0}在分支","{0}","{0}在一个Trunk","{0}在树上"
    };

    string[] CllcMOD_Portuguese =
    {
        "{0} em um ramo","{0}","{0} em um tronco","{0} em uma árvore"
    };

    string[] CllcMOD_Spanish =
    {
        "{0} en una rama","{0}","{0} en un tronco","{0} en un árbol"
    };

    string[] CllcMOD_Indonesian =
    {
         "{0} di Cabang","{0}","{0} pada Batang","{0} pada Pohon"
    };

    string[] CllcMOD_Russian =
    {
        "{0} на ветке","{0}","{0} на стволе","{0} на дереве"
    };

    /// <summary>
    /// Index 0 is the panel title and index 1 the button label, as read through
    /// GetFreeSkinTrialTitle.
    /// </summary>
    string[] FreeSkinTrial_Eng =
    {
        "TRY NEW TREE", "TRY FREE"
    };

    string[] FreeSkinTrial_Kor =
    {
        "나무 스킨 체험", "스킨 체험해보기"
    };

    string[] FreeSkinTrial_Jap =
    {
        "新しいツリーをお試しください","無料でお試しください"
    };

    string[] FreeSkinTrial_CHN_tr =
    {
        "嘗試新樹","免費試用"
    };

    string[] FreeSkinTrial_CHN_sp =
    {
        "尝试新树","免费试用"
    };

    string[] FreeSkinTrial_Portuguese =
    {
        "Experimente novos ÁRVORE","EXPERIMENTE GRÁTIS"
    };

    string[] FreeSkinTrial_Spanish =
    {
        "TRY nuevo árbol","PROBAR GRATIS"
    };

    string[] FreeSkinTrial_Indonesian =
    {
        "TRY BARU TREE","COBA GRATIS"
    };

    string[] FreeSkinTrial_Russian =
    {
        "TRY новое дерево","ПОПРОБОВАТЬ БЕСПЛАТНО"
    };

    /// <summary>
    /// Two entries, read through GetGemInfoPanelText, which CycleLanguage refreshes via
    /// UIManager.GemInfoTextRefresh.
    /// </summary>
    string[] GemInfoPanel_Eng ={ "New Tree", "Free Gift"};
    string[] GemInfoPanel_Kor ={ "새로운 나무", "무료 선물"};
    string[] GemInfoPanel_Jap ={"新しい木","無料ギフト"};
    string[] GemInfoPanel_CHN_tr ={"新樹","贈品"};
    string[] GemInfoPanel_CHN_sp ={"新树","赠品"};
    string[] GemInfoPanel_Portuguese ={"Nova árvore","Presente gratuito"};
    string[] GemInfoPanel_Spanish ={"Nuevo árbol","Regalo gratis"};
    string[] GemInfoPanel_Indonesian ={"Pohon baru","Hadiah gratis"};
    string[] GemInfoPanel_Russian ={"новое дерево","Бесплатный подарок"};

    /// <summary>
    /// Four entries read by packageADText. Index 3 is the text shown after a completed purchase.
    /// </summary>
    string[] packageAD_Eng = { "Limited Time Offer", "Starter's Pack", "4 Seasons Trees + Rose + No Ad", "Purchase Done!" };
    string[] packageAD_Kor = { "시간 한정 상품", "스타터 팩", "사계절 나무 + 장미 + 광고 없음", "구입 완료"};
    string[] packageAD_Jap = { "期間限定の特典" ,"スターターのパック", "4シーズンズ木+ローズ+無広告","購入完了します！" };
    string[] packageAD_CHN_tr = { "限時優惠","入門包","4季樹+玫瑰+無廣告","購買完成！" };
    string[] packageAD_CHN_sp = { "限时优惠","入门包","4季树+玫瑰+无广告","购买完成！" };
    string[] packageAD_Portuguese = { "Tempo limitado de oferta", "Pacote de largada", "4 árvores das estações + Rosa + No Ad", "Compra Feito !" };
    string[] packageAD_Spanish = { "Oferta por tiempo limitado", "Paquete de arranque", "4 árboles de las estaciones + Rose + Sin anuncios", "Compra Hecho !" };
    string[] packageAD_Indonesian = { "Penawaran terbatas","Starter Pack","4 Seasons Pohon + Rose + ada iklan","Pembelian Selesai !" };
    string[] packageAD_Russian = { "Ограниченное по времени предложение","Пакет стартера","4 Seasons деревья + Rose + Нет объявлений","Покупка Готово !" };



    /// <summary>
    /// Keeps the first instance as the shared one.
    /// </summary>
    void Awake()
    {
        #region Singleton
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            // Destroy(this) removes only this component. The GameObject and any other scripts on
            // it stay alive.
            Destroy(this);
        }
        #endregion
    }

    /// <summary>
    /// Start rather than Awake is used here because SetStaticText reads GameManager.instance, which
    /// must already exist when this runs.
    /// </summary>
    void Start()
    {
        // The key is written only by CycleLanguage, so a player who has never cycled the language
        // gets the system-language choice on every launch.
        bool HasOldData = PlayerPrefs.HasKey("Language");
        // The stored int is cast straight back to the enum. This relies on the enum's numbering
        // staying the same between builds.
        if (HasOldData) { currentLanguage = (SupportLanguage)PlayerPrefs.GetInt("Language"); }
        else {            // New User !!
            // Maps the device language to a supported language. Any language without a case below,
            // including ones close to a supported language, falls back to English.
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Korean:
                    currentLanguage = SupportLanguage.한국어;
                    break;
                case SystemLanguage.Japanese:
                    currentLanguage = SupportLanguage.日本語;
                    break;
                case SystemLanguage.ChineseTraditional:
                    currentLanguage = SupportLanguage.繁體字;
                    break;
                case SystemLanguage.ChineseSimplified:
                    currentLanguage = SupportLanguage.簡體字;
                    break;
                case SystemLanguage.Portuguese:
                    currentLanguage = SupportLanguage.Português;
                    break;
                case SystemLanguage.Spanish:
                    currentLanguage = SupportLanguage.Español;
                    break;
                case SystemLanguage.Indonesian:
                    currentLanguage = SupportLanguage.Indonesian;
                    break;
                case SystemLanguage.Russian:
                    currentLanguage = SupportLanguage.русский;
                    break;

                default:
                    currentLanguage = SupportLanguage.English;
                    break;
            }
        }

        // Static texts are filled first, so UIManager's refresh below runs after this object's
        // labels are already in the chosen language.
        SetStaticText();
        // UIManager may not exist yet at this point, so its language refresh is skipped when the
        // instance is null.
        if (UIManager.instance != null)
        UIManager.instance.InitLanguageText();

    }
    /// <summary>
    /// Rewrites every linked Text component from the current language. Start and CycleLanguage both
    /// call it, so a language change shows up without reloading the scene.
    /// </summary>
    void SetStaticText()
    {
        for (int i = 0; i < TreeSkinTexts.Length; i++)
        {
            TreeSkinTexts[i].text = GetSkinName(SkinType.TRUNK, i);
        }

        for (int i = 0; i < BudSkinTexts.Length; i++)
        {
            BudSkinTexts[i].text = GetSkinName(SkinType.BUD, i);
        }

        for (int i = 0; i < collTexts.Length; i++)
        {
            // The collectible names come from GameManager's collectible objects rather than from
            // this class's arrays. Whether they follow the current language depends on how those
            // objects set cllcName.
            collTexts[i].text = GameManager.instance.cllcm.collectibles[i].cllcName;
        }

        // Direct index by enum value. For example, with English as value 0 this returns "Tap To
        // Retry"; a value of 9 or more would fall outside the nine entries.
        TapToRetryText.text = TapToRetry_All[(int)currentLanguage];

        #region NoticeGemLack.text

        // The gem-shortage notice is kept inline instead of in an array. Any language without its
        // own case gets the English text.
        switch (currentLanguage)
        {
            case SupportLanguage.한국어:
                NoticeGemLack.text = "젬이 더 필요합니다.";
                break;
            case SupportLanguage.日本語:
                NoticeGemLack.text = "その他の宝石を必要とします";
                break;
            case SupportLanguage.繁體字:
                NoticeGemLack.text = "需要更多寶石";
                break;
            case SupportLanguage.簡體字:
                NoticeGemLack.text = "需要更多宝石";
                break;
            case SupportLanguage.Português:
                NoticeGemLack.text = "Precisa de mais Gems";
                break;
            case SupportLanguage.Español:
                NoticeGemLack.text = "¿Necesita más gemas";
                break;
            case SupportLanguage.Indonesian:
                NoticeGemLack.text = "Butuh Lebih Gems";
                break;
            case SupportLanguage.русский:
                NoticeGemLack.text = "Нужно больше драгоценных камней";
                break;
            default:
                NoticeGemLack.text = "Need More Gems";
                break;

        }
        #endregion
    }
    /// <summary>
    /// Returns the enum member's name, which is also the label the language button shows. Renaming
    /// an enum member changes the text on screen.
    /// </summary>
    public string GetLanguageName()
    {
        return currentLanguage.ToString();
    }

    /// <summary>
    /// Advances to the next SupportLanguage, saves it and refreshes all language-dependent text. It
    /// returns the new language name for the caller's button label.
    /// </summary>
    public string CycleLanguage()
    {
        // The wrap-around below compares against the count of enum values. It therefore assumes
        // the values are numbered 0 to count minus 1 with no gaps.
        int lanEnumNums = System.Enum.GetValues(typeof(SupportLanguage)).Length;

        // Incrementing an enum changes its underlying int. For example, with nine languages the
        // last one (value 8) becomes 9, which is not below 9, so the next step resets it to
        // English.
        currentLanguage++;

        if ((int)currentLanguage >= lanEnumNums)
        {
            currentLanguage = SupportLanguage.English;
        }
        // Persisting here is what makes Start restore this choice on the next launch.
        PlayerPrefs.SetInt("Language", (int)currentLanguage);

        SetStaticText();
  
        // Unlike Start, this call has no null check, so UIManager.instance must exist whenever the
        // language is cycled.
        UIManager.instance.GemInfoTextRefresh();

        return currentLanguage.ToString();
    }

    /// <summary>
    /// Chooses the trunk or bud array for the current language and returns entry idx. An idx
    /// outside 0–20 for trunks or 0–15 for buds throws rather than returning a fallback.
    /// </summary>
    public string GetSkinName(SkinType type, int idx)
    {
        switch (currentLanguage)
        {
            case SupportLanguage.English:
                switch (type)
                {
                    case SkinType.TRUNK:
                        return TreeSkin_Eng[idx];

                    case SkinType.BUD:
                        return BudSkin_Eng[idx];

                    default:
                        break;
                }
                break;
            case SupportLanguage.한국어:
                switch (type)
                {
                    case SkinType.TRUNK:
                        return TreeSkin_Kor[idx];

                    case SkinType.BUD:
                        return BudSkin_Kor[idx];

                    default:
                        break;
                }
                break;
            case SupportLanguage.日本語:
                switch (type)
                {
                    case SkinType.TRUNK:
                        return TreeSkin_Jap[idx];

                    case SkinType.BUD:
                        return BudSkin_Jap[idx];

                    default:
                        break;
                }
                break;
            case SupportLanguage.繁體字:
                switch (type)
                {
                    case SkinType.TRUNK:
                        return TreeSkin_CHN_tr[idx];

                    case SkinType.BUD:
                        return BudSkin_CHN_tr[idx];

                    default:
                        break;
                }
                break;
            case SupportLanguage.簡體字:
                switch (type)
                {
                    case SkinType.TRUNK:
                        return TreeSkin_CHN_sp[idx];

                    case SkinType.BUD:
                        return BudSkin_CHN_sp[idx];

                    default:
                        break;
                }
                break;
            case SupportLanguage.Português:
                switch (type)
                {
                    case SkinType.TRUNK:
                        return TreeSkin_Portuguese[idx];

                    case SkinType.BUD:
                        return BudSkin_Portuguese[idx];

                    default:
                        break;
                }
                break;
            case SupportLanguage.Español:
                switch (type)
                {
                    case SkinType.TRUNK:
                        return TreeSkin_Spanish[idx];

                    case SkinType.BUD:
                        return BudSkin_Spanish[idx];

                    default:
                        break;
                }
                break;
            case SupportLanguage.Indonesian:
                switch (type)
                {
                    case SkinType.TRUNK:
                        return TreeSkin_Indonesian[idx];

                    case SkinType.BUD:
                        return BudSkin_Indonesian[idx];

                    default:
                        break;
                }
                break;
            case SupportLanguage.русский:
                switch (type)
                {
                    case SkinType.TRUNK:
                        return TreeSkin_Russian[idx];

                    case SkinType.BUD:
                        return BudSkin_Russian[idx];

                    default:
                        break;
                }
                break;
            // Any enum value without a case of its own is served in English, matching the English
            // case above.
            default:
                switch (type)
                {
                    case SkinType.TRUNK:
                        return TreeSkin_Eng[idx];

                    case SkinType.BUD:
                        return BudSkin_Eng[idx];

                    default:
                        break;
                }
                break;
        }

        // Reached only when type is neither TRUNK nor BUD, because each language case returns for
        // both of those.
        return "errMsg";
    }

    /// <summary>
    /// When isBeatBest is true it returns a finished string. Otherwise it returns a pattern whose
    /// {0} the caller must fill, for example string.Format("Best {0}", 120) gives "Best 120".
    /// </summary>
    public string SetGameOverRateText(bool isBeatBest)
    {
        string msg = string.Empty;
        //best Msg
        switch (currentLanguage)
        {
            case SupportLanguage.한국어:
                if (isBeatBest) msg = ("최고 !!");
                else msg = "최고 {0}"; // game over text;
                break;
            case SupportLanguage.日本語:
                if (isBeatBest) msg = ("ベスト!!");
                else msg = "ベスト{0}"; // game over text;
                break;
            case SupportLanguage.繁體字:
                if (isBeatBest) msg = ("最好 ！！");
                else msg = "最佳{0}"; // game over text;
                break;
            case SupportLanguage.簡體字:
                if (isBeatBest) msg = ("最好 ！！");
                else msg = "最佳{0}"; // game over text;
                break;
            case SupportLanguage.Português:
                if (isBeatBest) msg = ("Melhor !!");
                else msg = "Melhor {0}"; // game over text;
                break;
            case SupportLanguage.Español:
                if (isBeatBest) msg = ("Mejor !!");
                else msg = "Mejor {0}"; // game over text;
                break;
            case SupportLanguage.Indonesian:
                if (isBeatBest) msg = ("Terbaik !!");
                else msg = "Terbaik {0}"; // game over text;
                break;
            case SupportLanguage.русский:
                if (isBeatBest) msg = ("Лучший !!");
                else msg = "Лучший {0}"; // game over text;
                break;
            default:
                if (isBeatBest) msg = ("Best !!");
                else msg = "Best {0}"; // game over text;
                break;
        }

        return msg;
    }

    /// <summary>
    /// errorCode selects one of three messages, 0 to 2. Any other value throws in every language.
    /// </summary>
    public string GetErrorMsg(int errorCode)
    {
        switch (currentLanguage)
        {
            case SupportLanguage.한국어:
                return NoticeError_Kor[errorCode];

            case SupportLanguage.日本語:
                return NoticeError_Jap[errorCode];

            case SupportLanguage.繁體字:
                return NoticeError_CHN_tr[errorCode];

            case SupportLanguage.簡體字:
                return NoticeError_CHN_sp[errorCode];

            case SupportLanguage.Português:
                return NoticeError_Portuguese[errorCode];

            case SupportLanguage.Español:
                return NoticeError_Spanish[errorCode];

            case SupportLanguage.Indonesian:
                return NoticeError_Indonesian[errorCode];

            case SupportLanguage.русский:
                return NoticeError_Russian[errorCode];

            default:
                return NoticeError_Eng[errorCode];

        }
    }

    /// <summary>
    /// Turns a numeric collectible id into a row of the Collectible_ arrays, then reads that row in
    /// the current language. The hundreds digit groups ids: 100–102 go to rows 1–3, 201–205 to 4–8,
    /// 301–303 to 9–11, 401 to 12 and 601–603 to 16–18.
    /// </summary>
    public string GetCollectibleName(int cllcId)
    {
        int idx;
        // For example, id 203 maps to row 6, which is "Swallowtail" in English. Any id without a
        // case, such as 999, falls to row 0, the empty string.
        switch (cllcId)
        {
            case 100:
                idx = 1;
                break;
            case 101:
                idx = 2;
                break;
            case 102:
                idx = 3;
                break;
            case 201:
                idx = 4;
                break;
            case 202:
                idx = 5;
                break;
            case 203:
                idx = 6;
                break;
            case 204:
                idx = 7;
                break;
            case 205:
                idx = 8;
                break;
            case 301:
                idx = 9;
                break;
            case 302:
                idx = 10;
                break;
            case 303:
                idx = 11;
                break;
            case 401:
                idx = 12;
                break;
            case 601:
                idx = 16;
                break;
            case 602:
                idx = 17;
                break;
            case 603:
                idx = 18;
                break;
            // Rows 13 to 15 have names in every array but no id maps to them here, so this method
            // never returns them.
            default:
                idx = 0;
                break;
        }

        switch (currentLanguage)
        {
            case SupportLanguage.한국어:
                return Collectible_Kor[idx];

            case SupportLanguage.日本語:
                return Collectible_Jap[idx];

            case SupportLanguage.繁體字:
                return Collectible_CHN_tr[idx];

            case SupportLanguage.簡體字:
                return Collectible_CHN_sp[idx];

            case SupportLanguage.Português:
                return Collectible_Portuguese[idx];

            case SupportLanguage.Español:
                return Collectible_Spanish[idx];

            case SupportLanguage.Indonesian:
                return Collectible_Indonesian[idx];

            case SupportLanguage.русский:
                return Collectible_Russian[idx];

            default:
                return Collectible_Eng[idx];
        }
    }


    /// <summary>
    /// Returns one of four {0} patterns picked by the collectible type's int value. Types with
    /// values above 3 would fall outside every array.
    /// </summary>
    public string GetCollectibleModifier(CollectibleType cType)
    {
        switch (currentLanguage)
        {
            case SupportLanguage.한국어:
                return CllcMOD_Kor[(int)cType];

            case SupportLanguage.日本語:
                return CllcMOD_Jap[(int)cType];

            case SupportLanguage.繁體字:
                return CllcMOD_CHN_tr[(int)cType];

            case SupportLanguage.簡體字:
                return CllcMOD_CHN_sp[(int)cType];

            case SupportLanguage.Português:
                return CllcMOD_Portuguese[(int)cType];

            case SupportLanguage.Español:
                return CllcMOD_Spanish[(int)cType];

            case SupportLanguage.Indonesian:
                return CllcMOD_Indonesian[(int)cType];

            case SupportLanguage.русский:
                return CllcMOD_Russian[(int)cType];

            default:
                return CllcMOD_Eng[(int)cType];
        }
    }


    /// <summary>
    /// With isTitle true it returns the hint heading; with false it returns the lead-in sentence
    /// shown before the list of spotting conditions.
    /// </summary>
    public string GetCollectibleHintTitle(bool isTitle)
    {
        if (isTitle)
            switch (currentLanguage)
            {
                case SupportLanguage.한국어:
                    return "목격 힌트!";

                case SupportLanguage.日本語:
                    return "ヒント！";

                case SupportLanguage.繁體字:
                    return "提示！";

                case SupportLanguage.簡體字:
                    return "提示！";

                case SupportLanguage.Português:
                    return "Dica !!";

                case SupportLanguage.Español:
                    return "Insinuación !!";

                case SupportLanguage.Indonesian:
                    return "Petunjuk !!";

                case SupportLanguage.русский:
                    return "Подсказка !!";

                default:
                    return "Hint !!";
            }
        else
            switch (currentLanguage)
            {
                case SupportLanguage.한국어:
                    return "아래 조건에서 목격할 확률이:";

                case SupportLanguage.日本語:
                    return "でこれを発見するチャンスがあります：";

                case SupportLanguage.繁體字:
                    return "有機會發現這一點：";

                case SupportLanguage.簡體字:
                    return "有机会发现这一点：";

                case SupportLanguage.Português:
                    return "Há uma chance de detectar isso com:";

                case SupportLanguage.Español:
                    return "Hay una posibilidad de detectar esto con:";

                case SupportLanguage.Indonesian:
                    return "Ada kesempatan untuk melihat ini dengan:";

                case SupportLanguage.русский:
                    return "Там есть шанс обнаружить это с помощью:";

                default:
                    return "There's a chance to spot this with:";
            }
    }

    /// <summary>
    /// Picks a random entry for each call, so two calls can return different praise. Random.Range
    /// with int bounds excludes the upper bound, which keeps the index inside the array. Any
    /// language other than Korean gets the English set.
    /// </summary>
    public string GetLvNotice(int nextLv)
    {
        switch (currentLanguage)
        {
            case SupportLanguage.한국어:
                return lvNotice_Kor[Random.Range(0, lvNotice_Kor.Length)];

            default:
                return lvNotice_Eng[Random.Range(0, lvNotice_Eng.Length)];
        }
    }

    /// <summary>
    /// Builds the visitor notice and, for a collectible already seen, adds a second line with the
    /// revisit reward. Only Korean has its own text; every other language gets English.
    /// </summary>
    public string GetCollectibleNotice(bool isNewCollectible)
    {
        string notice;
        switch (currentLanguage)
        {
            case SupportLanguage.한국어:
                notice = "\"나무에 누군가 방문했습니다!\"";
                break;
            default:
                notice = "\"Tree has a visitor!\"";
                break;
        }

        // A repeat visit adds a line break and the revisit tag. For example, an English repeat
        // becomes the quoted notice, a newline, then "(revisit +♦)".
        if (!isNewCollectible)
            switch (currentLanguage)
            {
                case SupportLanguage.한국어:
                    notice = string.Format("{0} \n {1}", notice, "(재방문 +♦)");
                    break;
                default:
                    notice = string.Format("{0} \n {1}", notice, "(revisit +♦)");
                    break;
            }

        return notice;
    }

    /// <summary>
    /// idx 0 gives the panel title and idx 1 the button label. Other values throw.
    /// </summary>
    public string GetFreeSkinTrialTitle(int idx)
    {
        switch (currentLanguage)
        {
            case SupportLanguage.한국어:
                return FreeSkinTrial_Kor[idx];

            case SupportLanguage.日本語:
                return FreeSkinTrial_Jap[idx];

            case SupportLanguage.繁體字:
                return FreeSkinTrial_CHN_tr[idx];

            case SupportLanguage.簡體字:
                return FreeSkinTrial_CHN_sp[idx];

            case SupportLanguage.Português:
                return FreeSkinTrial_Portuguese[idx];

            case SupportLanguage.Español:
                return FreeSkinTrial_Spanish[idx];

            case SupportLanguage.Indonesian:
                return FreeSkinTrial_Indonesian[idx];

            case SupportLanguage.русский:
                return FreeSkinTrial_Russian[idx];

            default:
                return FreeSkinTrial_Eng[idx];
        }
    }

    /// <summary>
    /// Two-entry lookup. UIManager's GemInfoTextRefresh is run after each language change so these
    /// strings follow the new language.
    /// </summary>
    public string GetGemInfoPanelText(int idx)
    {
        switch (currentLanguage)
        {
            case SupportLanguage.한국어:
                return GemInfoPanel_Kor[idx];

            case SupportLanguage.日本語:
                return GemInfoPanel_Jap[idx];

            case SupportLanguage.繁體字:
                return GemInfoPanel_CHN_tr[idx];

            case SupportLanguage.簡體字:
                return GemInfoPanel_CHN_sp[idx];

            case SupportLanguage.Português:
                return GemInfoPanel_Portuguese[idx];

            case SupportLanguage.Español:
                return GemInfoPanel_Spanish[idx];

            case SupportLanguage.Indonesian:
                return GemInfoPanel_Indonesian[idx];

            case SupportLanguage.русский:
                return GemInfoPanel_Russian[idx];

            default:
                return GemInfoPanel_Eng[idx];
        }
    }

    /// <summary>
    /// Four-entry lookup by idx for the package offer panel, for example idx 3 for the
    /// purchase-complete text. Indexes outside 0 to 3 throw.
    /// </summary>
    public string packageADText(int idx)
    {
        switch (currentLanguage)
        {
            case SupportLanguage.한국어:
                return packageAD_Kor[idx];

            case SupportLanguage.日本語:
                return packageAD_Jap[idx];

            case SupportLanguage.繁體字:
                return packageAD_CHN_tr[idx];

            case SupportLanguage.簡體字:
                return packageAD_CHN_sp[idx];

            case SupportLanguage.Português:
                return packageAD_Portuguese[idx];

            case SupportLanguage.Español:
                return packageAD_Spanish[idx];

            case SupportLanguage.Indonesian:
                return packageAD_Indonesian[idx];

            case SupportLanguage.русский:
                return packageAD_Russian[idx];

            default:
                return packageAD_Eng[idx];
        }
    }
}
