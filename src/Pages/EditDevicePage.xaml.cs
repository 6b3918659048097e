/*
 * Lets the user edit a device's name, its time zone offset and a weather-forecast area, which is
 * chosen in two steps: first a prefecture, then an area inside it. The constructor fills fixed
 * lookup tables before the XAML is loaded. OnShown copies the current values from
 * SetupCondition.DeviceData into the controls, and OnNext validates the four inputs and writes
 * them back. Choosing a prefecture raises PrefectureComboBox_SelectionChanged, which refills
 * AreaList from PrefectureAreaMap and selects the stored area code if it belongs to that
 * prefecture. The device record keeps only the area code, so OnShown recovers the prefecture by
 * searching the map for it, and time zone values are offsets in seconds, e.g. (5*60+30)*60 = 19800
 * for GMT+05:30.
 */
using LansaNo.LinkTime.Tools.LinkTimeSetupTool.Entity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace LansaNo.LinkTime.Tools.LinkTimeSetupTool.Pages {
    /// <summary>
    /// EditDevicePage.xaml の相互作用ロジック
    /// </summary>
    public partial class EditDevicePage : UserControl, ISetupPage {

        #region 各リスト定義

        /// <summary>
        /// TimeZoneリスト
        /// </summary>
        public ObservableCollection<NameValueData> TimeZoneList { get; set; }
        /// <summary>
        /// 都道府県リスト
        /// </summary>
        public ObservableCollection<NameValueData> PrefectureList { get; set; }
        /// <summary>
        /// 地方リスト
        /// </summary>
        public ObservableCollection<NameValueData> AreaList { get; set; }
        /// <summary>
        /// 都道府県地方マップ
        /// </summary>
        private Dictionary<int, List<NameValueData>> PrefectureAreaMap { get; set; }

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public EditDevicePage() {
            #region 各リスト等初期化処理

            // TimeZoneリスト
            TimeZoneList = new ObservableCollection<NameValueData> {
                new NameValueData{Value= -12*60*60, Name = "(GMT-12:00)日付変更線",},
                new NameValueData{Value= -11*60*60, Name = "(GMT-11:00)サモア標準時",},
                new NameValueData{Value= -10*60*60, Name = "(GMT-10:00)ハワイ標準時",},
                new NameValueData{Value= (-9*60-30)*60, Name = "(GMT-09:30)マルキーズ標準時",},
                new NameValueData{Value= -9*60*60, Name = "(GMT-09:00)アラスカ標準時",},
                new NameValueData{Value= -8*60*60, Name = "(GMT-08:00)太平洋標準時",},
                new NameValueData{Value= -7*60*60, Name = "(GMT-07:00)山地標準時",},
                new NameValueData{Value= -6*60*60, Name = "(GMT-06:00)中部標準時",},
                new NameValueData{Value= -5*60*60, Name = "(GMT-05:00)東部標準時",},
                new NameValueData{Value= -4*60*60, Name = "(GMT-04:00)大西洋標準時",},
                new NameValueData{Value= (-3*60-30)*60, Name = "(GMT-03:30)ニューファンドランド標準時",},
                new NameValueData{Value= -3*60*60, Name = "(GMT-03:00)ブラジリア標準時",},
                new NameValueData{Value= -2*60*60, Name = "(GMT-02:00)南ジョージア島標準時",},
                new NameValueData{Value= -1*60*60, Name = "(GMT-01:00)カーボベルデ標準時",},
                new NameValueData{Value= 0*60*60, Name = "(GMT-00:00)グリニッジ標準時",},
                new NameValueData{Value= 1*60*60, Name = "(GMT+01:00)中央ヨーロッパ標準時",},
                new NameValueData{Value= 2*60*60, Name = "(GMT+02:00)東ヨーロッパ標準時",},
                new NameValueData{Value= 3*60*60, Name = "(GMT+03:00)モスクワ標準時",},
                new NameValueData{Value= (3*60+30)*60, Name = "(GMT+03:30)イラン標準時",},
                new NameValueData{Value= 4*60*60, Name = "(GMT+04:00)サマラ標準時",},
                new NameValueData{Value= (4*60+30)*60, Name = "(GMT+04:30)アフガニスタン標準時",},
                new NameValueData{Value= 5*60*60, Name = "(GMT+05:00)エカテリンブルグ標準時",},
                new NameValueData{Value= (5*60+30)*60, Name = "(GMT+05:30)インド標準時",},
                new NameValueData{Value= (5*60+45)*60, Name = "(GMT+05:45)ネパール標準時",},
                new NameValueData{Value= 6*60*60, Name = "(GMT+06:00)オムスク標準時",},
                new NameValueData{Value= (6*60+30)*60, Name = "(GMT+06:30)ミャンマー標準時",},
                new NameValueData{Value= 7*60*60, Name = "(GMT+07:00)クラスノヤルスク標準時",},
                new NameValueData{Value= 8*60*60, Name = "(GMT+08:00)中国標準時",},
                new NameValueData{Value= (8*60+30)*60, Name = "(GMT+08:30)北朝鮮標準時",},
                new NameValueData{Value= (8*60+45)*60, Name = "(GMT+08:45)オーストラリア中西部標準時",},
                new NameValueData{Value= 9*60*60, Name = "(GMT+09:00)日本標準時",},
                new NameValueData{Value= (9*60+30)*60, Name = "(GMT+09:30)オーストラリア中部標準時",},
                new NameValueData{Value= 10*60*60, Name = "(GMT+10:00)オーストラリア東部標準時",},
                new NameValueData{Value= (10*60+30)*60, Name = "(GMT+10:30)ロードハウ標準時",},
                new NameValueData{Value= 11*60*60, Name = "(GMT+11:00)マガダン標準時",},
                new NameValueData{Value= 12*60*60, Name = "(GMT+12:00)ニュージーランド標準時",},
                new NameValueData{Value= (12*60+45)*60, Name = "(GMT+12:45)チャタム標準時",},
                new NameValueData{Value= 13*60*60, Name = "(GMT+13:00)サモア標準時",},
                new NameValueData{Value= 14*60*60, Name = "(GMT+14:00)ライン諸島標準時",},
            };

            // 都道府県リスト
            PrefectureList = new ObservableCollection<NameValueData> {
                new NameValueData{Value= 1, Name = "北海道",},
                new NameValueData{Value= 2, Name = "青森県",},
                new NameValueData{Value= 3, Name = "岩手県",},
                new NameValueData{Value= 4, Name = "宮城県",},
                new NameValueData{Value= 5, Name = "秋田県",},
                new NameValueData{Value= 6, Name = "山形県",},
                new NameValueData{Value= 7, Name = "福島県",},
                new NameValueData{Value= 8, Name = "茨城県",},
                new NameValueData{Value= 9, Name = "栃木県",},
                new NameValueData{Value= 10, Name = "群馬県",},
                new NameValueData{Value= 11, Name = "埼玉県",},
                new NameValueData{Value= 12, Name = "千葉県",},
                new NameValueData{Value= 13, Name = "東京都",},
                new NameValueData{Value= 14, Name = "神奈川県",},
                new NameValueData{Value= 15, Name = "新潟県",},
                new NameValueData{Value= 16, Name = "富山県",},
                new NameValueData{Value= 17, Name = "石川県",},
                new NameValueData{Value= 18, Name = "福井県",},
                new NameValueData{Value= 19, Name = "山梨県",},
                new NameValueData{Value= 20, Name = "長野県",},
                new NameValueData{Value= 21, Name = "岐阜県",},
                new NameValueData{Value= 22, Name = "静岡県",},
                new NameValueData{Value= 23, Name = "愛知県",},
                new NameValueData{Value= 24, Name = "三重県",},
                new NameValueData{Value= 25, Name = "滋賀県",},
                new NameValueData{Value= 26, Name = "京都府",},
                new NameValueData{Value= 27, Name = "大阪府",},
                new NameValueData{Value= 28, Name = "兵庫県",},
                new NameValueData{Value= 29, Name = "奈良県",},
                new NameValueData{Value= 30, Name = "和歌山県",},
                new NameValueData{Value= 31, Name = "鳥取県",},
                new NameValueData{Value= 32, Name = "島根県",},
                new NameValueData{Value= 33, Name = "岡山県",},
                new NameValueData{Value= 34, Name = "広島県",},
                new NameValueData{Value= 35, Name = "山口県",},
                new NameValueData{Value= 36, Name = "徳島県",},
                new NameValueData{Value= 37, Name = "香川県",},
                new NameValueData{Value= 38, Name = "愛媛県",},
                new NameValueData{Value= 39, Name = "高知県",},
                new NameValueData{Value= 40, Name = "福岡県",},
                new NameValueData{Value= 41, Name = "佐賀県",},
                new NameValueData{Value= 42, Name = "長崎県",},
                new NameValueData{Value= 43, Name = "熊本県",},
                new NameValueData{Value= 44, Name = "大分県",},
                new NameValueData{Value= 45, Name = "宮崎県",},
                new NameValueData{Value= 46, Name = "鹿児島県",},
                new NameValueData{Value= 47, Name = "沖縄県",},
            };

            // 地方リスト初期化
            AreaList = new ObservableCollection<NameValueData>();

            // 都道府県地方マップ
            PrefectureAreaMap = new Dictionary<int, List<NameValueData>> {
                {
                    1, new List<NameValueData> {
                        new NameValueData{Value = 1,Name = "宗谷地方(稚内)",},
                        new NameValueData{Value = 2,Name = "上川地方(旭川)",},
                        new NameValueData{Value = 3,Name = "留萌地方(留萌)",},
                        new NameValueData{Value = 4,Name = "石狩地方(札幌)",},
                        new NameValueData{Value = 5,Name = "空知地方(岩見沢)",},
                        new NameValueData{Value = 6,Name = "後志地方(倶知安)",},
                        new NameValueData{Value = 7,Name = "網走地方(網走)",},
                        new NameValueData{Value = 8,Name = "北見地方(北見)",},
                        new NameValueData{Value = 9,Name = "紋別地方(紋別)",},
                        new NameValueData{Value = 10,Name = "根室地方(根室)",},
                        new NameValueData{Value = 11,Name = "釧路地方(釧路)",},
                        new NameValueData{Value = 12,Name = "十勝地方(帯広)",},
                        new NameValueData{Value = 13,Name = "胆振地方(室蘭)",},
                        new NameValueData{Value = 14,Name = "日高地方(浦河)",},
                        new NameValueData{Value = 15,Name = "渡島地方(函館)",},
                        new NameValueData{Value = 16,Name = "檜山地方(江差)",},
                    }
                },
                {
                    2, new List<NameValueData> {
                        new NameValueData{Value = 17,Name = "津軽(青森)",},
                        new NameValueData{Value = 18,Name = "下北(むつ)",},
                        new NameValueData{Value = 19,Name = "三八上北(八戸)",},
                    }
                },
                {
                    3, new List<NameValueData> {
                        new NameValueData{Value = 22,Name = "内陸(盛岡)",},
                        new NameValueData{Value = 23,Name = "沿岸北部(宮古)",},
                        new NameValueData{Value = 24,Name = "沿岸南部(大船渡)",},
                    }
                },
                {
                    4, new List<NameValueData> {
                        new NameValueData{Value = 25,Name = "東部(仙台)",},
                        new NameValueData{Value = 26,Name = "西部(白石)",},
                    }
                },
                {
                    5, new List<NameValueData> {
                        new NameValueData{Value = 20,Name = "沿岸(秋田)",},
                        new NameValueData{Value = 21,Name = "内陸(横手)",},
                    }
                },
                {
                    6, new List<NameValueData> {
                        new NameValueData{Value = 27,Name = "村山(山形)",},
                        new NameValueData{Value = 28,Name = "置賜(米沢)",},
                        new NameValueData{Value = 29,Name = "庄内(酒田)",},
                        new NameValueData{Value = 30,Name = "最上(新庄)",},
                    }
                },
                {
                    7, new List<NameValueData> {
                        new NameValueData{Value = 31,Name = "中通り(福島)",},
                        new NameValueData{Value = 32,Name = "浜通り(小名浜)",},
                        new NameValueData{Value = 33,Name = "会津(若松)",},
                    }
                },
                {
                    8, new List<NameValueData> {
                        new NameValueData{Value = 34,Name = "北部(水戸)",},
                        new NameValueData{Value = 35,Name = "南部(土浦)",},
                    }
                },
                {
                    9, new List<NameValueData> {
                        new NameValueData{Value = 36,Name = "南部(宇都宮)",},
                        new NameValueData{Value = 37,Name = "北部(大田原)",},
                    }
                },
                {
                    10, new List<NameValueData> {
                        new NameValueData{Value = 38,Name = "南部(前橋)",},
                        new NameValueData{Value = 39,Name = "北部(みなかみ)",},
                    }
                },
                {
                    11, new List<NameValueData> {
                        new NameValueData{Value = 40,Name = "南部(さいたま)",},
                        new NameValueData{Value = 41,Name = "北部(熊谷)",},
                        new NameValueData{Value = 42,Name = "秩父地方(秩父)",},
                    }
                },
                {
                    12, new List<NameValueData> {
                        new NameValueData{Value = 47,Name = "北西部(千葉)",},
                        new NameValueData{Value = 48,Name = "北東部(銚子)",},
                        new NameValueData{Value = 49,Name = "南部(館山)",},
                    }
                },
                {
                    13, new List<NameValueData> {
                        new NameValueData{Value = 43,Name = "東京地方(東京)",},
                        new NameValueData{Value = 44,Name = "伊豆諸島北部(大島)",},
                        new NameValueData{Value = 45,Name = "伊豆諸島南部(八丈島)",},
                        new NameValueData{Value = 46,Name = "小笠原諸島(父島)",},
                    }
                },
                {
                    14, new List<NameValueData> {
                        new NameValueData{Value = 50,Name = "東部(横浜)",},
                        new NameValueData{Value = 51,Name = "西部(小田原)",},
                    }
                },
                {
                    15, new List<NameValueData> {
                        new NameValueData{Value = 67,Name = "下越(新潟)",},
                        new NameValueData{Value = 68,Name = "中越(長岡)",},
                        new NameValueData{Value = 69,Name = "上越(高田)",},
                        new NameValueData{Value = 70,Name = "佐渡(相川)",},
                    }
                },
                {
                    16, new List<NameValueData> {
                        new NameValueData{Value = 71,Name = "東部(富山)",},
                        new NameValueData{Value = 72,Name = "西部(伏木)",},
                    }
                },
                {
                    17, new List<NameValueData> {
                        new NameValueData{Value = 73,Name = "加賀(金沢)",},
                        new NameValueData{Value = 74,Name = "能登(輪島)",},
                    }
                },
                {
                    18, new List<NameValueData> {
                        new NameValueData{Value = 75,Name = "嶺北(福井)",},
                        new NameValueData{Value = 76,Name = "嶺南(敦賀)",},
                    }
                },
                {
                    19, new List<NameValueData> {
                        new NameValueData{Value = 55,Name = "中・西部(甲府)",},
                        new NameValueData{Value = 56,Name = "東部・富士五湖(河口湖)",},
                    }
                },
                {
                    20, new List<NameValueData> {
                        new NameValueData{Value = 52,Name = "北部(長野)",},
                        new NameValueData{Value = 53,Name = "中部(松本)",},
                        new NameValueData{Value = 54,Name = "南部(飯田)",},
                    }
                },
                {
                    21, new List<NameValueData> {
                        new NameValueData{Value = 63,Name = "美濃地方(岐阜)",},
                        new NameValueData{Value = 64,Name = "飛騨地方(高山)",},
                    }
                },
                {
                    22, new List<NameValueData> {
                        new NameValueData{Value = 57,Name = "中部(静岡)",},
                        new NameValueData{Value = 58,Name = "伊豆(網代)",},
                        new NameValueData{Value = 59,Name = "東部(三島)",},
                        new NameValueData{Value = 60,Name = "西部(浜松)",},
                    }
                },
                {
                    23, new List<NameValueData> {
                        new NameValueData{Value = 61,Name = "西部(名古屋)",},
                        new NameValueData{Value = 62,Name = "東部(豊橋)",},
                    }
                },
                {
                    24, new List<NameValueData> {
                        new NameValueData{Value = 65,Name = "北中部(津)",},
                        new NameValueData{Value = 66,Name = "南部(尾鷲)",},
                    }
                },
                {
                    25, new List<NameValueData> {
                        new NameValueData{Value = 77,Name = "南部(大津)",},
                        new NameValueData{Value = 78,Name = "北部(彦根)",},
                    }
                },
                {
                    26, new List<NameValueData> {
                        new NameValueData{Value = 79,Name = "南部(京都)",},
                        new NameValueData{Value = 80,Name = "北部(舞鶴)",},
                    }
                },
                {
                    27, new List<NameValueData> {
                        new NameValueData{Value = 81,Name = "大阪府(大阪)",},
                    }
                },
                {
                    28, new List<NameValueData> {
                        new NameValueData{Value = 82,Name = "南部(神戸)",},
                        new NameValueData{Value = 83,Name = "北部(豊岡)",},
                    }
                },
                {
                    29, new List<NameValueData> {
                        new NameValueData{Value = 84,Name = "北部(奈良)",},
                        new NameValueData{Value = 85,Name = "南部(風屋)",},
                    }
                },
                {
                    30, new List<NameValueData> {
                        new NameValueData{Value = 86,Name = "北部(和歌山)",},
                        new NameValueData{Value = 87,Name = "南部(潮岬)",},
                    }
                },
                {
                    31, new List<NameValueData> {
                        new NameValueData{Value = 95,Name = "東部(鳥取)",},
                        new NameValueData{Value = 96,Name = "中・西部(米子)",},
                    }
                },
                {
                    32, new List<NameValueData> {
                        new NameValueData{Value = 92,Name = "東部(松江)",},
                        new NameValueData{Value = 93,Name = "西部(浜田)",},
                        new NameValueData{Value = 94,Name = "隠岐(西郷)",},
                    }
                },
                {
                    33, new List<NameValueData> {
                        new NameValueData{Value = 88,Name = "南部(岡山)",},
                        new NameValueData{Value = 89,Name = "北部(津山)",},
                    }
                },
                {
                    34, new List<NameValueData> {
                        new NameValueData{Value = 90,Name = "南部(広島)",},
                        new NameValueData{Value = 91,Name = "北部(庄原)",},
                    }
                },
                {
                    35, new List<NameValueData> {
                        new NameValueData{Value = 106,Name = "西部(下関)",},
                        new NameValueData{Value = 107,Name = "中部(山口)",},
                        new NameValueData{Value = 108,Name = "東部(柳井)",},
                        new NameValueData{Value = 109,Name = "北部(萩)",},
                    }
                },
                {
                    36, new List<NameValueData> {
                        new NameValueData{Value = 97,Name = "北部(徳島)",},
                        new NameValueData{Value = 98,Name = "南部(日和佐)",},
                    }
                },
                {
                    37, new List<NameValueData> {
                        new NameValueData{Value = 99,Name = "香川県(高松)",},
                    }
                },
                {
                    38, new List<NameValueData> {
                        new NameValueData{Value = 100,Name = "中予(松山)",},
                        new NameValueData{Value = 101,Name = "東予(新居浜)",},
                        new NameValueData{Value = 102,Name = "南予(宇和島)",},
                    }
                },
                {
                    39, new List<NameValueData> {
                        new NameValueData{Value = 103,Name = "中部(高知)",},
                        new NameValueData{Value = 104,Name = "東部(室戸岬)",},
                        new NameValueData{Value = 105,Name = "西部(清水)",},
                    }
                },
                {
                    40, new List<NameValueData> {
                        new NameValueData{Value = 110,Name = "福岡地方(福岡)",},
                        new NameValueData{Value = 111,Name = "北九州地方(八幡)",},
                        new NameValueData{Value = 112,Name = "筑豊地方(飯塚)",},
                        new NameValueData{Value = 113,Name = "筑後地方(久留米)",},
                    }
                },
                {
                    41, new List<NameValueData> {
                        new NameValueData{Value = 122,Name = "南部(佐賀)",},
                        new NameValueData{Value = 123,Name = "北部(伊万里)",},
                    }
                },
                {
                    42, new List<NameValueData> {
                        new NameValueData{Value = 118,Name = "南部(長崎)",},
                        new NameValueData{Value = 119,Name = "北部(佐世保)",},
                        new NameValueData{Value = 120,Name = "壱岐・対馬(厳原)",},
                        new NameValueData{Value = 121,Name = "五島(福江)",},
                    }
                },
                {
                    43, new List<NameValueData> {
                        new NameValueData{Value = 124,Name = "熊本地方(熊本)",},
                        new NameValueData{Value = 125,Name = "阿蘇地方(阿蘇乙姫)",},
                        new NameValueData{Value = 126,Name = "天草・芦北地方(牛深)",},
                        new NameValueData{Value = 127,Name = "球磨地方(人吉)",},
                    }
                },
                {
                    44, new List<NameValueData> {
                        new NameValueData{Value = 114,Name = "中部(大分)",},
                        new NameValueData{Value = 115,Name = "北部(中津)",},
                        new NameValueData{Value = 116,Name = "西部(日田)",},
                        new NameValueData{Value = 117,Name = "南部(佐伯)",},
                    }
                },
                {
                    45, new List<NameValueData> {
                        new NameValueData{Value = 128,Name = "南部平野部(宮崎)",},
                        new NameValueData{Value = 129,Name = "北部平野部(延岡)",},
                        new NameValueData{Value = 130,Name = "南部山沿い(都城)",},
                        new NameValueData{Value = 131,Name = "北部山沿い(高千穂)",},
                    }
                },
                {
                    46, new List<NameValueData> {
                        new NameValueData{Value = 132,Name = "奄美地方(名瀬)",},
                        new NameValueData{Value = 133,Name = "薩摩地方(鹿児島)",},
                        new NameValueData{Value = 134,Name = "大隅地方(鹿屋)",},
                        new NameValueData{Value = 135,Name = "種子島・屋久島地方(種子島)",},
                    }
                },
                {
                    47, new List<NameValueData> {
                        new NameValueData{Value = 136,Name = "本島中南部(那覇)",},
                        new NameValueData{Value = 137,Name = "本島北部(名護)",},
                        new NameValueData{Value = 138,Name = "久米島(久米島)",},
                        new NameValueData{Value = 139,Name = "大東島地方(南大東島)",},
                        new NameValueData{Value = 140,Name = "宮古島地方(宮古島)",},
                        new NameValueData{Value = 141,Name = "石垣島地方(石垣島)",},
                        new NameValueData{Value = 142,Name = "与那国島地方(与那国島)",},
                    }
                },
            };

            #endregion

            // The lists and the map are built before InitializeComponent so that anything the XAML
            // wires up while loading, such as bindings or the prefecture selection handler, finds
            // non-null collections rather than nulls.
            InitializeComponent();
        }

        #region ISetupPage の実装

        /// <summary>
        /// Title this page reports through ISetupPage; the members after it say which wizard
        /// buttons this page offers and what they read.
        /// </summary>
        public string PageTitle { get { return "Link Time の基本設定"; } }

        /// <summary>
        /// Next is always reported as available; invalid input is caught inside OnNext, which shows
        /// a message and returns false, rather than by disabling the button.
        /// </summary>
        public bool CanNext { get { return true; } }

        /// <summary>
        /// Back is reported as unavailable for this page, although PrevCaption and OnPrev are still
        /// supplied to satisfy ISetupPage.
        /// </summary>
        public bool CanPrev { get { return false; } }

        /// <summary>
        /// Cancel is always offered, and OnCancel accepts it without checking or saving anything.
        /// </summary>
        public bool CanCancel { get { return true; } }

        /// <summary>
        /// The underscore before N follows the WPF access-key convention, so wherever the caption
        /// is used as content that supports access keys, Alt+N activates it.
        /// </summary>
        public string NextCaption { get { return "次へ > (_N)"; } }

        /// <summary>
        /// Same access-key convention as NextCaption, with P as the key.
        /// </summary>
        public string PrevCaption { get { return "< 戻る (_P)"; } }

        /// <summary>
        /// Same access-key convention as NextCaption, with C as the key.
        /// </summary>
        public string CancelCaption { get { return "キャンセル (_C)"; } }


        /// <summary>
        /// Checks the inputs in a fixed order (name, time zone, prefecture, area) and stops at the
        /// first failure, showing a message and returning false. Only when all four checks pass
        /// does it write the values into SetupCondition and return true, so a rejected page leaves
        /// the model exactly as it was.
        /// </summary>
        public bool OnNext(MainWindow mainWindow) {
            #region 入力チェック

            // The name is validated as typed, with no trimming.
            var deviceName = DeviceNameTextBox.Text;
            // string.IsNullOrEmpty rejects only null and an empty string; a name made only of
            // spaces passes and is stored unchanged.
            if (string.IsNullOrEmpty(deviceName)) {
                MessageBox.Show("デバイス名を入力してください。", "info", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
            // SelectedItem is cast with as, so both an empty selection and an item that is not a
            // NameValueData yield null and are reported as missing.
            var timeZoneItem = TimeZoneComboBox.SelectedItem as NameValueData;
            if (null == timeZoneItem) {
                MessageBox.Show("タイムゾーンを選択してください。", "info", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }

            // Prefecture and area share one message because together they form the single
            // weather-area choice.
            var prefectureItem = PrefectureComboBox.SelectedItem as NameValueData;
            if (null == prefectureItem) {
                MessageBox.Show("天気予報の地域を選択してください。", "info", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
            // Checked on its own because a chosen prefecture does not by itself guarantee a chosen
            // area: AreaList is rebuilt by PrefectureComboBox_SelectionChanged, and the area
            // selection can be empty, for example if that handler returned early or failed.
            var areaItem = AreaComboBox.SelectedItem as NameValueData;
            if (null == areaItem) {
                MessageBox.Show("天気予報の地域を選択してください。", "info", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }

            #endregion

            #region モデルデータ更新
            // DeviceData.device is the same record that OnShown reads and that the prefecture
            // handler consults for area_code, so what is written here is what the controls show
            // the next time the page appears.
            var deviceData = SetupCondition.DeviceData;
            deviceData.device.eland_name = deviceName;
            // Stores the offset in seconds taken from TimeZoneList, e.g. 9*60*60 = 32400 for the
            // GMT+09:00 entry.
            deviceData.device.timezone_offset_sec = timeZoneItem.Value;
            // Only the area code is saved, not the prefecture; OnShown rebuilds the prefecture by
            // finding which PrefectureAreaMap list contains this code.
            deviceData.device.area_code = areaItem.Value;
            // Display names are kept on SetupCondition itself, not in the device record.
            SetupCondition.TimeZoneName = timeZoneItem.Name;
            // Joins the two names with a single space; e.g. prefecture 13 with area 45 gives "東京都
            // 伊豆諸島南部(八丈島)".
            SetupCondition.WeatherAreaName = prefectureItem.Name + " " + areaItem.Name;
            #endregion
            return true;
        }

        /// <summary>
        /// Accepts the request unconditionally; nothing typed on this page is written to the model
        /// on this path.
        /// </summary>
        public bool OnPrev(MainWindow mainWindow) {
            return true;
        }

        /// <summary>
        /// Cancel is accepted without saving, so DeviceData keeps whatever OnNext last wrote.
        /// </summary>
        public bool OnCancel(MainWindow mainWindow) {
            return true;
        }

        /// <summary>
        /// Fills the controls from SetupCondition.DeviceData. The name is copied directly, the time
        /// zone is matched by offset with a fallback, and the prefecture is found from the stored
        /// area code with a fallback. The area itself is not set here; it is selected through the
        /// prefecture selection handler.
        /// </summary>
        public void OnShown(MainWindow mainWindow) {
            var deviceData = SetupCondition.DeviceData;
            DeviceNameTextBox.Text = deviceData.device.eland_name;
            NameValueData matchedItem = null;
            // Linear search for the entry whose offset equals the stored value; every offset in
            // TimeZoneList is different, so at most one entry can match.
            foreach (var item in TimeZoneList) {
                if (item.Value == deviceData.device.timezone_offset_sec) {
                    matchedItem = item;
                    break;
                }
            }
            // An offset that is not in the list, such as 3*3600+15*60 = 11700 seconds, falls back
            // to 540*60 = 32400 seconds, the value of the "(GMT+09:00)" entry.
            if (null == matchedItem) {
                foreach (var item in TimeZoneList) {
                    if (item.Value == 540 * 60) {
                        matchedItem = item;
                        break;
                    }
                }
            }
            // Because 32400 is present in TimeZoneList, one of the two searches always finds an
            // entry, so the combo never receives null here.
            TimeZoneComboBox.SelectedItem = matchedItem;

            // -1 means "not found"; every map key lies between 1 and 47, so any real match is
            // positive.
            int matchedPrefecture = -1;
            // Scans every prefecture's area list for the stored area code; e.g. area_code 99 is
            // found in the list under key 37. A break only leaves the inner loop, so the > 0 check
            // below is what stops the outer loop once a match is found.
            foreach (var kvp in PrefectureAreaMap) {
                foreach (var item in kvp.Value) {
                    if (item.Value == deviceData.device.area_code) {
                        matchedPrefecture = kvp.Key;
                        break;
                    }
                }
                if (matchedPrefecture > 0) {
                    break;
                }
            }
            // An area code that appears in no list, e.g. 0 or 200, selects prefecture 13.
            if (matchedPrefecture == -1) {
                matchedPrefecture = 13; // デフォルトは東京
            }

            // matchedItem is reused for the prefecture lookup. PrefectureList values run from 1 to
            // 47 and equal the map keys, so this search finds an item whether matchedPrefecture
            // came from the map or from the fallback.
            matchedItem = null;
            foreach (var item in PrefectureList) {
                if (item.Value == matchedPrefecture) {
                    matchedItem = item;
                    break;
                }
            }
            // Assigning SelectedItem raises PrefectureComboBox_SelectionChanged when the selection
            // changes, and that handler fills AreaList and picks the stored area; this is why the
            // area combo is not set directly in this method.
            PrefectureComboBox.SelectedItem = matchedItem;
        }

        #endregion

        /// <summary>
        /// 都道府県の変更通知処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PrefectureComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // Any exception raised while rebuilding the area list is shown in a message box
            // instead of escaping the WPF event, e.g. a KeyNotFoundException from the map indexer,
            // or a NullReferenceException if DeviceData or its device is null.
            try {
                // Cleared before the null check, so clearing the prefecture selection also empties
                // the area combo, and OnNext's area check then fails.
                AreaList.Clear();
                var prefectureItem = PrefectureComboBox.SelectedItem as NameValueData;
                if (null == prefectureItem) {
                    return;
                }
                NameValueData matchedItem = null;
                // The selected prefecture's Value is used as the map key; all 47 PrefectureList
                // values have entries, so the indexer finds a list for any item that comes from
                // that list.
                foreach (var areaItem in PrefectureAreaMap[prefectureItem.Value]) {
                    AreaList.Add(areaItem);
                    // The first area is taken as the default, and a later item replaces it only
                    // when its Value equals the stored area_code. With prefecture 13 and area_code
                    // 45, the handler selects 伊豆諸島南部(八丈島). With area_code 81, which belongs to
                    // prefecture 27, no item matches and the first entry, 東京地方(東京), remains.
                    if ((null == matchedItem) || (SetupCondition.DeviceData.device.area_code == areaItem.Value)) {
                        matchedItem = areaItem;
                    }
                }
                // Assigned only after the loop, once every area has been added to AreaList, so the
                // chosen item is already in the collection. For any prefecture in the map, this is
                // non-null because each list has at least one entry.
                AreaComboBox.SelectedItem = matchedItem;
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, "error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
