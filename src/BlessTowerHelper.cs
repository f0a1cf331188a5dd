using System;
using UnityEngine;
using LitJson;
using DG.Tweening;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

using System.Linq;
using BDFramework.UI;

public class BlessTowerHelper
{
    /// <summary>
    /// Lamp purchase records. A record is tied to an altar side through PleaseGodId and
    /// LampLeftOrRight, and is detached by setting both to 0. GetPleaseGods fills this list only on
    /// the server path; ReceiveGetLamps replaces it wholesale.
    /// </summary>
    public static List<BlessTowerLampBuyRecord> blessTowerLampBuys { get; set; }

    /// <summary>
    /// The user's altars, with one extra record appended at the end by GetPleaseGods. PleaseGodPage
    /// indexes into this list.
    /// </summary>
    public static List<PleaseGodsRecord> pleaseGodsRecords;
    /// <summary>
    /// Shop and inventory entries, matched to a tribute by Code. Guest tribute placement reads
    /// their Stock and Price. FirstToPage empties this list, so ToShop fetches it again on the next
    /// visit.
    /// </summary>
    public static List<BlessTowerMyGods> blessTowerMyGods;
    /// <summary>
    /// Prayer entries per altar, built up by ReceivePray. The list lives only in memory: it is
    /// never written to PlayerPrefs, and FirstToPage recreates it empty.
    /// </summary>
    public static List<QFTPrayRecord> qFTPrayRecords;
    public static List<PleaseGodsRecord> TributeRecords;
    /// <summary>
    /// Prices loaded by GetLampPrice's response delegate, replaced as a whole on each successful
    /// load.
    /// </summary>
    public static List<BlessTowerLampPrice> blessTowerLampPrices;

    /// <summary>
    /// Data service on the NetData channel. Each guest guard publishes an ApiResult carrying a
    /// login message under "ErrorLogin" plus BDLauncher.LoadDllExtraPath, and that publish is the
    /// only thing a blocked guest action does.
    /// </summary>
    private static DataListenerService dd = DataListenerServer.Create("NetData");
    /// <summary>
    /// PlayerPrefs key for the saved altar list. It is written after loading, altar creation and
    /// prayer, and GetPleaseGods reads it back on the guest path.
    /// </summary>
    public const string GetPleaseGodsKey = "qftGetPleaseGods";

    /// <summary>
    /// Casts the number to TributeTypeEnum and returns a fixed explanatory text for that type. Any
    /// value without a case falls through to the empty string below.
    /// </summary>
    public static string TributeIntro(int TrivuteIntro)
    {
        switch ((TributeTypeEnum)TrivuteIntro)
        {
            case TributeTypeEnum.Hua:
                return " 花代表因，代表修德，供花是给人们自己看的，提醒人们平时一定要注意修德，花开了以后，才会结果，花开的好，果才能结得好。因此，只有常修善因，将来才能够得到好的果报。";
            case TributeTypeEnum.Guo:
                return " 表示成果。果不是供给诸天上圣吃的，是教我们看到果时，就能想起“希望得到什么样的果报，就应该修什么样的因”。万事有因才有果，果代表圆满，是圆满功德之果。";
            case TributeTypeEnum.Xiang:
                return " 香代表信香，是一种信号，用来跟诸天上圣传递信息、感应的。经书有云：仙境难通以香为信。古时候，信息不发达，用烽火来传递消息，信香也是取这个意思。玄门上香讲：妙洞真香、灵宝慧香超三界香，三柱真香腾空供养，上界云府高真，中界岳渎威灵，下界水府仙官等三届诸神，香云达信。当我们看到香烟、问道香味，就应想到自己要修道、养德、定慧。";
            case TributeTypeEnum.You:
                return " 灯代表光明，凡是光明都代表智慧，所以我们看见一切光明的时候，就要想到应向智慧的路上走。";
            case TributeTypeEnum.Bei:
                return " 水代表心境。水很纯净，代表心要清净。水不起波浪是平的，代表平等。所以供养这杯清水，看到它就想到我们的心也要像水一样清静，平等。这是供具里面最最重要的，你甚至可以不烧香、不点蜡烛，也没有鲜花和水果，但是不能不供养一倍清水，看到水就要想到自己在一切境缘当中，世界的各种环境中，要知道修清静心。平等心。";
            case TributeTypeEnum.LaZhu:
                return " 蜡烛燃烧自己，照亮别人，给世人带来光明。以物拟人，蜡烛代表牺牲自己，利益别人。我们在神前点蜡烛，就是提示人们要学习蜡烛的精神，舍己为人，无私奉献，把自己的一切无条件地奉献给众生，最终功德智慧圆满，这是供奉蜡烛的意义所在。";
            case TributeTypeEnum.PingFeng:
                return " 屏风在三千年前的周就以天子专用器具出现，是名位和权利的象征，与风水中一直强调的“后有靠”是一致的。就风水的角度而言，屏风具有挡煞，纳福，聚气，隐藏、靠山等作用，而屏风上吉祥的图案还可以提升主人的运势和素养等。";
            case TributeTypeEnum.Zhuo:
                return " 供桌，祭祀时摆放供品的桌子。常见于大型的祭祀活动，庙宇、祠堂、家宅、公司等摆放祖宗牌位，佛道神灵的地方，用来放置香烛贡品之用，不管在日常的普通祭祀中，还是在大型的公祭，族祭中，都是神圣不可侵犯之处。";
        }
        return "";
    }
    /// <summary>
    /// Looks up the text for one item code. Codes come in separate numeric blocks: 101–117,
    /// 1001–1003, 2001–2018, 3001–3015, 5001–5007, 6001–6012, 7001–7006 and 8001–8014. The Desk
    /// value 1001 given to new altars falls in one of these blocks, while the Screen value 7000 has
    /// no case.
    /// </summary>
    public static string TributeMoral(int Code) {
        switch (Code) {
            case 101: return "牡丹花芳姿艳质，却不乏清洁、仙质、谦逊、不畏的品质。它姿丽质足压群芳葩，而颈骨刚心尤高出万卉。同时，它有着傲然怒放的自信和坦荡。这与道教中的“师法自然”的道理一致。";
            case 102: return "莲花象征着高洁的品质和美好的修养，高清而纯洁，不落世俗，刚正不屈，别具一格，具有典雅风范。莲花出淤泥而不染，象征道教的修行者，于五浊恶世而不染，历练成就。";
            case 103: return "百合，具有百年好合的美好家庭、伟大的爱之含意，有深深祝福的意义。体现出人具有一种单纯天真的性格。";
            case 104: return "姜花虽无绚丽容貌，香气淡淡的，倒也清幽宜人，能散发出清新优雅的芳香味，使人倍感心情舒畅，心旷神怡。";
            case 105: return "黄缅桂不仅代表香与美，更象征着和平与幸福。";
            case 106: return "水仙花素洁清雅,超凡大群,她那“含香体素欲倾城”的香姿,“不许淤泥侵皓素”的品格,“不怕晓寒侵”精神和只凭一勺水,到处生根发芽,迎春开放,而深受人们喜爱。它的品质与道教中“师法自然”的道理一致。";
            case 107: return "竹是君子的化身，乃“四君子”梅、兰、竹菊中的一份子。它彰显气节，虽不粗壮，但却正直，坚韧挺拔；不惧严寒酷暑，万古长青。古代的先民奉竹图腾，视其为图腾崇拜物，把竹作为祭祀的工具和祭品。道教和出于教义崇奉竹子，追求竹子所构筑的环境。";
            case 108: return "道教喜好“隐遁”，隐身草莽或遁迹山林，而菊花又多为野生，因而被寓为隐逸之道。道家与菊花有着密切而且深远的联系，道家“清静无为”、“天人合一”的思想有对菊花欣赏文化产生了深远的影响。";
            case 109: return "人法地，地法天，天法道，道法自然。以自己为法，实际不是特意地去效法某一个东西，而只是顺乎一切事物和世界的本性，顺乎规律，遂其自身固有的性质和变化历程。兰生于幽谷，不与桃李争艳，不因霜雪变色，幽香清远，发乎自然，无矫揉造作之态，也没有趋势求媚之容，“兰在幽林亦自芳”，这和师法自然的道理完全一致的。";
            case 110: return "梅花与道教有着千丝万缕的联系，在道教中处于非常特殊的地位，它既是得道高士的化身，又几乎成了道教的代名词。梅花经苦寒而溢芬芳的本性与道教清修苦炼的 教旨相符。梅花被人为附会有“四德”、“五善”，正好满足了道教某些行为规范的需要。梅实、梅蕊为道教徒所珍重。古梅花死而返魂之怪事屡有发生，给梅花罩 上了一个个神秘的光环，也迎合了道教徒追求长生不老、羽化成仙愿望的需要。因此，梅花常作为道教供奉时使用的花。";
            case 111: return "地金莲是在早春开花时忽从地下涌冒而出，悄然绽放，使人惊奇，故有地涌金莲之称谓“地涌金莲”。";
            case 112: return "鸡蛋花被佛教寺院定为“五树六花”之一而广泛栽植，故又名“庙树”或“塔树”。";
            case 113: return "“文殊兰”是供奉之花，代表一种虔诚的理念，是神佛公用的花。";
            case 114: return "桃花象征着春天、爱情、美颜与理想世界；桃果融入了中国的仙话中，隐含着长寿、健康、生育的寓意。";
            case 115: return "彼岸花是一种血红色的花，这种花有残阳如血的妖艳，也有洁白如雪般的纯美，是最真挚恋爱的象征！";
            case 116: return "山玉兰的花是夜间开放，绚丽夺目，幽香四溢，但是从花开到花谢只有短短的四、五个钟头，所以又称优昙花。";
            case 117: return "曼陀罗花象征着洞察幽明，超然觉悟，幻化无穷的精神。具有这种精神的人，就可以成为曼陀罗仙。它也像数学公式里的符号，代表着一种精神秩序。";
            case 1001: return "用常见木料打造的供桌，但制作精良，结实耐用。体现了匠人和使用者对祈福的重视。";
            case 1002: return "榆木质地硬朗、纹理直而粗犷而豪爽和质朴天然色泽、无不与古人所推崇的做人理念相契合，所以，从古到今榆木备受欢迎，上至达官贵人、文人雅士、下至黎民百姓制作家具的首选。";
            case 1003: return "大红酸枝具有材质优良花纹优美的特点，自明清以来深受达官贵人、文人雅士的喜爱。大红酸枝供桌具有富贵而不俗，华丽而不滥，端庄而不呆的特点，具有丰富的人文内涵和艺术鉴赏性。";
            case 2001: return "道教认为 ：山核桃仁属阴，而壳属阳，万物属阴而附阳抱，为生。";
            case 2002: return "取其平安之意。";
            case 2003: return "象征着生活中各种甜蜜。";
            case 2004: return "松子有“送子”之意。";
            case 2005: return "橘子是大吉大利的意思";
            case 2006: return "桂圆有早生贵子和团圆的意思。";
            case 2007: return "香蕉一般是做生意的人供，颜色与外形酷似元宝，因而取其发财之意。";
            case 2008: return "代表能像甘蔗象征繁殖生产，祈求时象征着钱财节节高升、事事如意。";
            case 2009: return "枣在道教有两个用处，第一个是符箓派用以符咒的道具，咒枣书符，驱邪避凶。第二个是枣乃吉祥长寿的仙果，与仙桃一样乃是道教神祗享用的。因为枣皮厚圆润，色泽纯正，乃是延年益寿的标志。";
            case 2010: return "葡萄因为个数比较多，代表硕果累累的含义。";
            case 2011: return "橙子具有“称心如意”、“心想事成”之意。";
            case 2012: return "菠萝象征着一种完美，凤梨花从发芽，到成长，再到灿烂的盛开。心无旁骛，行者无缰，即使方寸之土，也要深入精髓。";
            case 2013: return "有承诺之意。";
            case 2014: return "芒果又名为“望果”，每个人都有闪耀不灭的光芒之意，也表达爱情的专一。";
            case 2015: return "招、你、来、高、升。";
            case 2016: return "人生果象征着可以让普通人立地成佛的一种途径。";
            case 2017: return "樱桃是对一种美好生活的向往与追求。";
            case 2018: return "佛头果代表佛陀，能助人收摄心意，消除妄念，专注修行。";
            case 3001: return "道香 保佑您有求必应 心想事成";
            case 3002: return "德香 保佑您积福积德 功德无量";
            case 3003: return "无为香 保佑您平平安安 健健康康";
            case 3004: return "清净香 保佑您心静如水 不受外扰";
            case 3005: return "保佑人、车、船出行平安，顺风顺水，大吉大利！";
            case 3006: return "自然香 保佑您幸福平安 人旺财顺";
            case 3007: return "妙洞真香三柱真香腾空供养，上界云府高真,中界岳渎威灵,下界水府仙官等三界诸神，香云达信。";
            case 3008: return "保佑您自我反省，祛除各种恶习，恢复正气！";
            case 3009: return "灵宝慧香三柱真香腾空供养，上界云府高真,中界岳渎威灵,下界水府仙官等三界诸神，香云达信。";
            case 3010: return "超三界香三柱真香腾空供养，上界云府高真,中界岳渎威灵,下界水府仙官等三界诸神，香云达信。";
            case 3011: return "保佑您家庭幸福，多子多福，赐福添寿！";
            case 3012: return "保佑您遇事冷静、理智、时刻拥有佛陀智慧！";
            case 3013: return "保佑您建功行善，广积恩德，早日与佛结缘！";
            case 3014: return "保佑您恩赐贵子，家丁兴旺，后继有门！";
            case 3015: return "保佑您财路亨通，财源滚滚，福禄寿喜！";
            case 5001: return "干性植物油，有很大的药用、工业价值。《纲目》记载桐油吐人，得酒即解。";
            case 5002: return "淡黄透明，色泽清亮，气味芬芳，滋味可口，广受喜爱。";
            case 5003: return "色泽较深，有特殊豆腥味。其上品为浅黄色、清澈透明、豆味清淡。";
            case 5004: return "色泽金黄或棕黄，有一定的刺激气味。《本草纲目》记载其原料油菜籽“炒过榨油，黄色，燃灯甚明。”";
            case 5005: return "芝麻油色如琥珀，橙黄微红，晶莹透明，浓香醇厚，经久不散。";
            case 5006: return "经过精制的高级植物油，呈淡黄色，澄清、透明、无气味、口感好。";
            case 5007: return "泛指牛奶或羊奶内提炼出来的脂肪。唐玄奘《大唐西域记·乌铩国》：“段食之体，出定便谢，宜以酥油灌注，令得滋润，然后鼓击，警悟定心。";
            case 6001: return "陶瓷打造的杯。经过高温烧制的陶瓷杯，有着坚韧的品质，把代表着纯净的水放进杯，时刻提醒着我们要有像水一样清净、平等的心境。";
            case 6002: return "健康驱邪杯可使阴魂鬼魃不能近身，驱除各种邪气，有保身护命之用。";
            case 6003: return "莲花代表着高洁和出淤泥而不染的品质，把代表着纯净的水装进莲花杯，更能有着时刻提醒我们要有像水一样清净、平等的心境。";
            case 6004: return "用纯铜打造的莲花杯。莲花代表着高洁和出淤泥而不染的品质，把代表着纯净的水装进莲花杯，更能有着时刻提醒我们要有像水一样清净、平等的心境。";
            case 6005: return "仿金打造的招财杯，能为您招来财运，财源滚滚来。";
            case 6006: return "聪慧桃花杯让缘主永葆聪慧，增加桃花情愿，找到终身相许的另一伴。";
            case 6007: return "和谐家宅杯让缘主家庭和睦，恩泽当代，惠及子孙，家肥屋阔。";
            case 6008: return "喜悦长寿杯让缘主充满法喜，保持精神抖擞，安享晚年。";
            case 6009: return "智慧官运杯让缘主智慧通达，金榜题名，官运亨通。";
            case 6010: return "慈悲功德杯让缘主发慈悲之心，建功行善，广积恩德。";
            case 6011: return "平等松子杯让缘主与观音结缘，恩赐贵子，家丁兴旺。";
            case 6012: return "杯的表面画有符咒，能最大功效地保佑缘主，因杯是张天师亲手主持制作及经开光，所以此杯只相赠给有缘人。凡是连续供奉神仙7日的缘主均可尝试领取此杯。若是诚心供奉的有缘人，定必能得到。";
            case 7001: return "分别描绘的是三位道教至高神：总称为“虚无自然大罗三清三境三宝天尊”，由左至右分别为“太清道德天尊”“玉清元始天尊”“上清灵宝天尊”。";
            case 7002: return "本图描绘的是佛教西方三圣，又称“阿弥陀三尊”。由左至右依次是“大势至菩萨”“阿弥陀佛”“观世音菩萨”；分别代表了大慈悲、无量光明寿命、喜舍。";
            case 7003: return "本图出自《诗经•邶风•匏有苦叶》：“缁缁鸣雁，旭日始旦。”画中群山沉雄苍郁，意境悠远空灵；江水水波浩荡，云蒸霞蔚，点点帆影，悠闲浪漫；一轮红日高升，光泽天地。全图充满了对人生的美好寓意和丰富的浪漫精神。";
            case 7004: return "本图出自《无锡灵山梵宫壁画——灵山佛会》。画面中央以主佛毗卢遮那佛及四方佛为中心，佛、菩萨的形象妙相庄严，周围群像栩栩如生与灵山佛会情境紧密结合。整幅画面庄严大气，体现了一个充满和谐欢乐，庄严慈悲的理想世界。";
            case 7005: return "本图出自《朝元图》。“朝元”即诸神朝拜道教始祖元始天尊。画面上共有神仙286尊，以8位帝后主像为中心，画中主像庄严肃穆，群像环立，形象丰满圆润，个个神采奕奕，无一雷同。整个画面，气势不凡，场面浩大，重于道教礼仪描绘，营造了一种庄严的气氛。";
            case 7006: return "普通背景图";
            case 8001: return "用石蜡制成，可燃烧发出光亮";
            case 8002: return "保佑您福气如东海那样大";
            case 8003: return "保佑您寿命像南山一样长久";
            case 8004: return "保佑您生活一年四季平平安安";
            case 8005: return "用恭敬的心和喜悦的心去祝福他人发财致富";
            case 8006: return "寓意买卖兴旺，业务蒸蒸日上。财源滚滚来。";
            case 8007: return "寓意您子女在学习中能够取得重大的进步。";
            case 8008: return "保佑您店铺、公司等开业顺利。";
            case 8009: return "在传统文化中，常以大富大贵、吉祥如意等词，以期为自己或他人带去美好祝愿。";
            case 8010: return "保佑您生意顺利，财富来自四面八方";
            case 8011: return "保佑您财富极多，学识丰富";
            case 8012: return "保佑您官运亨通、加官进爵。";
            case 8013: return "改变运势磁场，助您招财转运。";
            case 8014: return "佛光西来，普照天下众生，福寿永康。";
            // Any code outside the blocks above, including 0 and negatives, gives an empty string
            // rather than an error.
            default: return "";
        }
    }
    /// <summary>
    /// Opens the prayer view page for the altar in PleaseGodId. The static field is read as it
    /// stands; nothing in this class assigns it.
    /// </summary>
    public static void GetPrayRecords() {
        if (UserData.instance.UserId == 0) {
            // Guests stop here: the login entry is published to dd, and the method returns before
            // any navigation.
            dd.SetData("ErrorLogin" + BDFramework.BDLauncher.LoadDllExtraPath, new ApiResult() { ReturnMessage = "跳转登录" }, true);
            return;
        }
        // Find returns null when the altar has no prayer entry yet, and that case opens the page
        // through CommonUtil.NextPage. An existing entry uses the main layer's BeginNavTo instead.
        // qFTPrayRecords must already exist, which FirstToPage ensures.
        if (qFTPrayRecords.Find(n => n.PleaseGodId == PleaseGodId) == null)
        {
            CommonUtil.NextPage("XuYuanChaKanPage");
        }
        else {
            BDFramework.Mgr.ManagerBase<BDFramework.ScreenView.ScreenViewManager, BDFramework.ScreenView.ScreenViewAttribute>.instance.MainLayer.BeginNavTo("XuYuanChaKanPage");
        }
    }
    /// <summary>
    /// Same guest guard as GetPrayRecords, then a plain page change with no request.
    /// </summary>
    public static void GetTributeRecord() {
        if (UserData.instance.UserId == 0) {
            dd.SetData("ErrorLogin" + BDFramework.BDLauncher.LoadDllExtraPath, new ApiResult() { ReturnMessage = "跳转登录" }, true);
            return;
        }
        CommonUtil.NextPage("QiFuLiChengPage");
    }
    /// <summary>
    /// Opens the lamp page only after its price list has loaded for the given tribute code.
    /// </summary>
    public static void GetLampPrice(int TributeCode) {
        if (UserData.instance.UserId == 0) {
            dd.SetData("ErrorLogin" + BDFramework.BDLauncher.LoadDllExtraPath, new ApiResult() { ReturnMessage = "跳转登录" }, true);
            return;
        }
        // The code is stored under "TributeCode" through NetMessage before the navigation starts.
        NetMessage.AddDataManager("TributeCode", TributeCode);

        var view = BDFramework.Mgr.ManagerBase<BDFramework.ScreenView.ScreenViewManager, BDFramework.ScreenView.ScreenViewAttribute>.instance.MainLayer;
        // The first delegate sends the price request. The second receives the result as object: on
        // ReturnCode 0 it keeps the parsed list in blessTowerLampPrices and returns 0, and for any
        // other code it returns 1 and leaves the old prices in place.
        view.BeginNavToLoadApi("DianDengPage", () =>
         {
             MonoSingleton<HttpHelper>.instance.RequestPost("qft/GetLampPrice", string.Format("TributeCode={0}", TributeCode));
         }, obj =>
         {
             var a = (ApiResult)obj;
             if (a.ReturnCode == 0)
             {
                 blessTowerLampPrices = JsonMapper.ToObject<List<BlessTowerLampPrice>>(a.ReturnData);
                 return 0;
             }
             else
             {
                 return 1;
             }
         });
    }

    /// <summary>
    /// Creates a new altar for the given god code, either on the server or, for a guest, directly
    /// in local storage.
    /// </summary>
    public static void PleaseGod(int TributeCode)
    {
        // Signed-in users only send the request here. ReceivePleaseGod applies the same insert,
        // page index and save to the record the server returns.
        if (UserData.instance.UserId > 0)
        {
            MonoSingleton<HttpHelper>.instance.RequestPost("qft/PleaseGod", string.Format("UId={0}&TributeCode={1}", UserData.instance.UserId, TributeCode));
        }
        else
        {
            // Guest Ids are made locally: one more than the largest Id in the list, or 1 when the
            // list is empty. With existing Ids 3 and 5, MyMax gives 5 and the new altar gets 6.
            int Id = 1;
            if (pleaseGodsRecords.Count > 0)
            {
                Id = pleaseGodsRecords.MyMax(n => n.Id) + 1;
            }
            // A new guest altar starts with Desk 1001 and Screen 7000 (the same values as the
            // trailing record), AllDay 0, the current local time, and an empty tribute map. The
            // map is keyed by tribute type as a string, which is the form UpTribute checks.
            PleaseGodsRecord pleaseGodsRecord = new PleaseGodsRecord()
            {
                AllDay = 0,
                Desk = 1001,
                GodCode = TributeCode,
                Id = Id,
                PleaseGodTime = DateTime.Now,
                Screen = 7000,
                TributeList = new Dictionary<string, MyKeyValue<int, string>>()
            };
            // Inserting at Count - 1 keeps the trailing record last, so [3, 5, trailing] becomes
            // [3, 5, 6, trailing]. The list must hold at least that one record, because Insert at
            // index -1 throws; GetPleaseGods supplies it.
            pleaseGodsRecords.Insert(pleaseGodsRecords.Count - 1, pleaseGodsRecord);
            // Only records with Id > 0 are serialized, so the stored JSON holds the real altars
            // without the trailing record that GetPleaseGods adds again on load.
            PlayerPrefs.SetString(GetPleaseGodsKey, JsonMapper.ToJson(pleaseGodsRecords.FindAll(n => n.Id > 0)));
            // Count - 2 is the index of the altar just inserted, because only the trailing record
            // follows it. With four entries, PleaseGodPage becomes 2.
            PleaseGodPage = pleaseGodsRecords.Count - 2;
            // Returns to the previous page once the guest altar exists and is saved.
            CommonUtil.BackPage();
        }
    }
    /// <summary>
    /// Entry point for the altar main page. It resets per-visit state, then loads the altars from
    /// the server or from PlayerPrefs before the page shows.
    /// </summary>
    public static void FirstToPage()
    {
        // Both lists are recreated empty on every entry. This drops cached shop entries and prayer
        // entries from an earlier visit, so ToShop and the prayer lookups start fresh.
        blessTowerMyGods = new List<BlessTowerMyGods>();
        qFTPrayRecords = new List<QFTPrayRecord>();
        // Selects index 0 of pleaseGodsRecords. With no saved altars, that index is the trailing
        // record.
        PleaseGodPage = 0;
        var view = BDFramework.Mgr.ManagerBase<BDFramework.ScreenView.ScreenViewManager, BDFramework.ScreenView.ScreenViewAttribute>.instance.MainLayer;
        // Signed-in users get the page only after qft/GetPleaseGods succeeds; a non-zero
        // ReturnCode makes the delegate return 1 and GetPleaseGods is not called.
        if (UserData.instance.UserId > 0)
        {
            view.BeginNavToLoadApi("QiFuTaiMainPage", () =>
             {
                 MonoSingleton<HttpHelper>.instance.RequestPost("qft/GetPleaseGods", string.Format("UId={0}", UserData.instance.UserId));
             }, data =>
              {
                  var apiResult = (ApiResult)data;
                  if (apiResult.ReturnCode == 0)
                  {
                      GetPleaseGods(apiResult);
                      return 0;
                  }
                  else
                  {
                      return 1;
                  }
              });
        }
        else
        {
            // Guests load synchronously from PlayerPrefs and then open the page without any
            // request.
            GetPleaseGods(null);
            view.BeginNavTo("QiFuTaiMainPage");
        }
    }
    /// <summary>
    /// Fills pleaseGodsRecords from one of three sources: the PlayerPrefs JSON when apiResult is
    /// null, the server model, or an empty list. Every path then appends the trailing record and
    /// writes the list back.
    /// </summary>
    public static void GetPleaseGods(ApiResult apiResult) {
        // Null means the guest path. blessTowerLampBuys is not touched here and keeps whatever it
        // held.
        if (apiResult == null) {
            string json = PlayerPrefs.GetString(GetPleaseGodsKey);
            // An empty or missing stored string gives an empty list instead of a parse.
            if (!string.IsNullOrEmpty(json))
            {
                pleaseGodsRecords = JsonMapper.ToObject<List<PleaseGodsRecord>>(json);
            }
            else
            {
                pleaseGodsRecords = new List<PleaseGodsRecord>();
            }
        }
        else {
            QFTGetPleaseGodsModel qFTGetPleaseGodsModel = JsonMapper.ToObject<QFTGetPleaseGodsModel>(apiResult.ReturnData);
            // A model that parses to null resets both the altars and the lamp purchases to empty
            // lists.
            if (qFTGetPleaseGodsModel == null)
            {
                pleaseGodsRecords = new List<PleaseGodsRecord>();
                blessTowerLampBuys = new List<BlessTowerLampBuyRecord>();
            }
            else
            {
                // On the server path, the lists are taken from the model as they are, and the
                // trailing record is then added to this same list.
                pleaseGodsRecords = qFTGetPleaseGodsModel.BlessTower_Pleases;
                blessTowerLampBuys = qFTGetPleaseGodsModel.blessTowerLampBuys;
            }
        }
        // The trailing record appended after every load sets Desk and Screen but no Id. PleaseGod
        // and ReceivePleaseGod insert before it, and they compute PleaseGodPage as Count - 2 on
        // the assumption that it stays last.
        pleaseGodsRecords.Add(new PleaseGodsRecord()
        {
            Desk = 1001,
            Screen = 7000,
        });
        // This rewrites the stored key right after loading. After a server load, the guest copy in
        // PlayerPrefs therefore mirrors the server's altars with Id > 0.
        PlayerPrefs.SetString(GetPleaseGodsKey, JsonMapper.ToJson(pleaseGodsRecords.FindAll(n => n.Id > 0)));
    }
    /// <summary>
    /// Index into pleaseGodsRecords of the altar being shown. FirstToPage sets it to 0, and it
    /// becomes Count - 2 after a new altar is inserted.
    /// </summary>
    public static int PleaseGodPage;
    /// <summary>
    /// Altar Id that GetPrayRecords matches against qFTPrayRecords. This class only reads it.
    /// </summary>
    public static int PleaseGodId;
    public static bool IsFirstPray;
    /// <summary>
    /// Set to true by ReceiveBuyLamp; nothing in this class sets it back to false.
    /// </summary>
    public static bool IsBuyLamp;
    public static int IsLeftLamp = 1;
    /// <summary>
    /// Checks whether a tribute type may be placed on an altar. It returns -1 after showing a
    /// message when the placement is refused, 1 when the Hua tribute must come first, 2 when the
    /// Xiang tribute must come first, and 0 when the placement is allowed.
    /// </summary>
    public static int UpTribute(int TributeType, PleaseGodsRecord pleaseGodsRecord) {

        // Only types 3 and below are checked; any higher type goes straight to the final return
        // and gets 0.
        if (TributeType <= 3)
        {
            // At most three tributes of type 3 or below may be present. Once three such keys
            // exist, every further one is refused. int.Parse requires every key in TributeList to
            // be numeric.
            if (MyLinq.Count(pleaseGodsRecord.TributeList.Keys, n => int.Parse(n) <= 3) == 3)
            {
                CommonUtil.Toast("已供奉，请勿重复更换!");
                return -1;
            }
            // A type already present is refused with the same message, so a slot cannot be
            // replaced through this path.
            if (pleaseGodsRecord.TributeList.ContainsKey(TributeType.ToString()))
            {
                CommonUtil.Toast("已供奉，请勿重复更换!");
                return -1;
            }
            // Order rule: Xiang needs Hua first. Deng needs Hua and then Xiang, with the Hua check
            // made first. For example, a list holding only Hua, asked for Deng, passes the Hua
            // check and returns 2.
            if (TributeType == (int)TributeTypeEnum.Xiang)
            {
                if (!pleaseGodsRecord.TributeList.ContainsKey(((int)TributeTypeEnum.Hua).ToString()))
                {
                    return 1;                }
            }
            else if (TributeType == (int)TributeTypeEnum.Deng)
            {
                if (!pleaseGodsRecord.TributeList.ContainsKey(((int)TributeTypeEnum.Hua).ToString()))
                {
                    return 1;
                }
                if (!pleaseGodsRecord.TributeList.ContainsKey(((int)TributeTypeEnum.Xiang).ToString()))
                {
                    return 2;
                }
            }
        }
        return 0;
    }
    /// <summary>
    /// Places the tribute with this code on an altar side. A guest's free item is applied locally;
    /// everything else is sent to qft/UpTribute.
    /// </summary>
    public static void UpTribute(int TributeType, int TributeCode, int PleaseGodId, Transform transform, bool IsExChange)
    {
        // The entry is looked up before the guest check because the guest path needs its Stock and
        // Price.
        var blessTowerMy = blessTowerMyGods.Find(n => n.Code == TributeCode);
       
        if (UserData.instance.UserId == 0)
        {
            // A guest may place only an entry with Stock -1 and Price 0. It goes straight to the
            // page's SetTribute with IsEnd false, no day values and Number -1, and nothing is
            // sent. Any other entry publishes the login entry instead.
            if (blessTowerMy.Stock == -1 && blessTowerMy.Price == 0)
            {
                Window_QiFuTaiMainPage._thisPage.SetTribute(false, null, null, PleaseGodId, TributeType, TributeCode, -1, transform);
            }
            else
            {
                
                dd.SetData("ErrorLogin" + BDFramework.BDLauncher.LoadDllExtraPath, new ApiResult() { ReturnMessage = "跳转登录" }, true);                                }
                // This return ends both guest branches, so the request below is reached only when
                // UserId is non-zero.
                return;
        }

        // IsExChange is formatted with bool.ToString, so the query carries "True" or "False". The
        // transform travels with the request, and ReceiveUpTribute expects a KeyValuePair keyed by
        // a Transform.
        MonoSingleton<HttpHelper>.instance.RequestPost("qft/UpTribute", string.Format("UId={0}&PleaseGodId={1}&TributeType={2}&TributeCode={3}&IsExChange={4}", UserData.instance.UserId, PleaseGodId, TributeType, TributeCode, IsExChange), transform);
    }
    /// <summary>
    /// Unlike UpTribute and GetLampPrice, there is no guest check here; UserId is sent as it
    /// stands.
    /// </summary>
    public static void ExchangeShop(int TributeCode) {
        MonoSingleton<HttpHelper>.instance.RequestPost("qft/ExchangeShop", string.Format("UId={0}&TributeCode={1}", UserData.instance.UserId, TributeCode));
    }
    /// <summary>
    /// ToShop calls this with ShopType 0 and a null transform. The transform is otherwise handed on
    /// with the request.
    /// </summary>
    public static void GetShoppingMall(int ShopType, Transform transform) {
        MonoSingleton<HttpHelper>.instance.RequestPost("qft/GetShoppingMall", string.Format("UId={0}&ShopType={1}", UserData.instance.UserId, ShopType), transform);
    }
    /// <summary>
    /// Server result of PleaseGod. On ReturnCode 0 it inserts the returned altar before the
    /// trailing record, selects it, saves, and goes back a page; any other code only shows the
    /// server message.
    /// </summary>
    public static void ReceivePleaseGod(object obj) {
        ApiResult a = (ApiResult)obj;
        if (a.ReturnCode == 0)
        {
            PleaseGodsRecord pleaseGodsRecord = JsonMapper.ToObject<PleaseGodsRecord>(a.ReturnData);
            pleaseGodsRecords.Insert(pleaseGodsRecords.Count - 1, pleaseGodsRecord);
            // As on the guest path, Count - 2 after the insert is the new altar's index.
            PleaseGodPage = pleaseGodsRecords.Count - 2;
            PlayerPrefs.SetString(GetPleaseGodsKey, JsonMapper.ToJson(pleaseGodsRecords.FindAll(n => n.Id > 0)));
            CommonUtil.BackPage();
        }
        else
        {
            CommonUtil.Toast(a.ReturnMessage);
        }
    }
    /// <summary>
    /// Handles the shop list response, which arrives paired with the transform from
    /// GetShoppingMall.
    /// </summary>
    internal static void ReceiveGetShoppingMall(object obj)
    {
        var kv = (KeyValuePair<Transform, ApiResult>)obj;

        // The list is parsed and replaced before ReturnCode is checked, so it changes in both
        // branches below.
        blessTowerMyGods = JsonMapper.ToObject<List<BlessTowerMyGods>>(kv.Value.ReturnData);
        // Here a positive ReturnCode goes to the page together with the transform and the code.
        // Zero or below only shows the message.
        if (kv.Value.ReturnCode > 0)
        {
            Window_QiFuTaiMainPage._thisPage.ReceiveGetShoppingMall(kv.Key, kv.Value.ReturnCode);

        }
        else
        {
            CommonUtil.Toast(kv.Value.ReturnMessage);
        }
    }
    /// <summary>
    /// Applies a tribute placement confirmed by the server to the page that sent it.
    /// </summary>
    internal static void ReceiveUpTribute(object obj)
    {
        var kv = (KeyValuePair<Transform, ApiResult>)obj;
        if (kv.Value.ReturnCode == 0)
        {
            JsonData json = JsonMapper.ToObject(kv.Value.ReturnData);
            bool IsEnd = bool.Parse(json["IsEnd"].ToString());
            // SustainDay and AllDay are read only when IsEnd is true, and are passed as null
            // otherwise. The other fields go through int.Parse, so every success payload must
            // carry them as numbers.
            Window_QiFuTaiMainPage._thisPage.SetTribute(IsEnd, IsEnd ? (json["SustainDay"]?.ToString()) : null, IsEnd ? json["AllDay"]?.ToString() : null, int.Parse(json["PleaseGodId"].ToString()), int.Parse(json["TributeType"].ToString()), int.Parse(json["TributeCode"].ToString()), int.Parse(json["Number"].ToString()), kv.Key);
        }
        else if (kv.Value.ReturnCode == 3)
        {
            // ReturnCode 3 opens the YuanBaoChongZhi page instead of showing a message.
            CommonUtil.NextPage("YuanBaoChongZhi");
        }
        else
        {
            CommonUtil.Toast(kv.Value.ReturnMessage);
        }
    }
    /// <summary>
    /// Updates one shop entry's stock after an exchange and refreshes the shop page with it.
    /// </summary>
    internal static void ReceiveExchangeShop(object obj)
    {
        var a = (ApiResult)obj;
        if (a.ReturnCode == 0)
        {
            JsonData jsonData = JsonMapper.ToObject(a.ReturnData);
            // The entry is matched by the returned TributeCode and only its Stock is changed, in
            // place. The page receives that same object.
            var blessTowerMyGod = blessTowerMyGods.Find(n => n.Code == int.Parse(jsonData["TributeCode"].ToString()));
            blessTowerMyGod.Stock = int.Parse(jsonData["Stock"].ToString());
            Window_QiFuShopPage._thisPage.ReceiveExchangeShop(blessTowerMyGod);
        }
        else
        {
            // Every non-zero code opens YuanBaoChongZhi; no server message is shown.
            CommonUtil.NextPage("YuanBaoChongZhi");
        }
    }
    /// <summary>
    /// Records a prayer returned by the server against its altar, then goes back one page.
    /// </summary>
    internal static void ReceivePray(object obj)
    {
        var a = (ApiResult)obj;
        if (a.ReturnCode == 0)
        {
            BlessTower_PrayRecord blessTower_Pray = JsonMapper.ToObject<BlessTower_PrayRecord>(a.ReturnData);
            // The altar is marked as prayed in pleaseGodsRecords, and that flag is part of what
            // gets saved below.
            var pleaseGod = pleaseGodsRecords.Find(n => n.Id == blessTower_Pray.PleaseGodId);
            pleaseGod.IsPray = true;
            // Through this path each altar gets at most one prayer entry. The first prayer creates
            // it with an empty AchievePray, and later prayers append to NowPray.
            var qFTPray = qFTPrayRecords.Find(n => n.PleaseGodId == blessTower_Pray.PleaseGodId);
            if (qFTPray == null)
            {
                qFTPrayRecords.Add(new QFTPrayRecord()
                {
                    PleaseGodId = blessTower_Pray.PleaseGodId,
                    NowPray = new List<BlessTower_PrayRecord>() { blessTower_Pray },
                    AchievePray = (new List<BlessTower_PrayRecord>())
                });
            }
            else
            {
                qFTPray.NowPray.Add(blessTower_Pray);
            }
            // Only the altar list is saved; qFTPrayRecords stays in memory.
            PlayerPrefs.SetString(GetPleaseGodsKey, JsonMapper.ToJson(pleaseGodsRecords.FindAll(n => n.Id > 0)));
            // Prayer success goes back 1, a purchase 0, and lamp placement or removal 2.
            BDFramework.Mgr.ManagerBase<BDFramework.ScreenView.ScreenViewManager, BDFramework.ScreenView.ScreenViewAttribute>.instance.MainLayer.BeginToBack(1);

        }
        else
        {
            CommonUtil.Toast(a.ReturnMessage);
        }
    }
    /// <summary>
    /// Applies a lamp change from the server to both the purchase list and the altars. ReturnCode 0
    /// places a lamp and ReturnCode 1 removes one from an altar side; any other code changes
    /// nothing and shows nothing. Side 1 means LeftLamp and side 2 means RigthLamp.
    /// </summary>
    internal static void ReceiveTributeLamp(object obj)
    {
        var a = (ApiResult)obj;
        if (a.ReturnCode == 0)
        {
            QFTLampModel qFTLampModel = JsonMapper.ToObject<QFTLampModel>(a.ReturnData);

            // The replaced lamp's purchase record is detached by zeroing its side and altar Id.
            // The altar's lamp field is overwritten by the new lamp below.
            if (qFTLampModel.OldLampCode > 0) //旧灯换新灯
            {
                var blessTowerLampBuy = blessTowerLampBuys.Find(n => n.LampCode == qFTLampModel.OldLampCode);
                blessTowerLampBuy.LampLeftOrRight = 0;
                blessTowerLampBuy.PleaseGodId = 0;
            }
            // The target altar is the one named in the returned purchase record.
            var pleaseGodsRecord = pleaseGodsRecords.Find(n => n.Id == qFTLampModel.LampBuyRecord.PleaseGodId);
            // When the lamp came from another altar, it is first cleared from whichever side of
            // that altar held it. Then the target side is filled on the new one.
            if (qFTLampModel.OldPleaseGodId > 0)
            {
                var oldpleaseGodsRecord = pleaseGodsRecords.Find(n => n.Id == qFTLampModel.OldPleaseGodId);
                // Left is checked first. If the lamp code matches neither side, the old altar
                // stays unchanged. For example, lamp 12 moving from altar 3's left side to altar
                // 7's right side sets altar 3's LeftLamp to 0 and altar 7's RigthLamp to 12.
                if (oldpleaseGodsRecord.LeftLamp == qFTLampModel.LampBuyRecord.LampCode)
                {
                    oldpleaseGodsRecord.LeftLamp = 0;
                }
                else if (oldpleaseGodsRecord.RigthLamp == qFTLampModel.LampBuyRecord.LampCode)
                {
                    oldpleaseGodsRecord.RigthLamp = 0;

                }
                // Side 1 fills LeftLamp and side 2 fills RigthLamp; any other value leaves both as
                // they are. The else branch below runs the same step for a lamp that was not on
                // another altar.
                if (qFTLampModel.LampBuyRecord.LampLeftOrRight == 1)
                {
                    pleaseGodsRecord.LeftLamp = qFTLampModel.LampBuyRecord.LampCode;
                }
                else if (qFTLampModel.LampBuyRecord.LampLeftOrRight == 2)
                {
                    pleaseGodsRecord.RigthLamp = qFTLampModel.LampBuyRecord.LampCode;
                }
            }
            else {
                if (qFTLampModel.LampBuyRecord.LampLeftOrRight == 1)
                {
                    pleaseGodsRecord.LeftLamp = qFTLampModel.LampBuyRecord.LampCode;
                }
                else if (qFTLampModel.LampBuyRecord.LampLeftOrRight == 2)
                {
                    pleaseGodsRecord.RigthLamp = qFTLampModel.LampBuyRecord.LampCode;
                }
            }
            // RemoveAll followed by Add replaces the purchase record by LampCode. No older copy of
            // this lamp remains, and the new record goes to the end.
            blessTowerLampBuys.RemoveAll(n => n.LampCode == qFTLampModel.LampBuyRecord.LampCode);
            blessTowerLampBuys.Add(qFTLampModel.LampBuyRecord);
            BDFramework.Mgr.ManagerBase<BDFramework.ScreenView.ScreenViewManager, BDFramework.ScreenView.ScreenViewAttribute>.instance.MainLayer.BeginToBack(2);
        }
        else if (a.ReturnCode == 1) {
            JsonData keyValuePairs = JsonMapper.ToObject(a.ReturnData);
            int LeftOrRight = int.Parse(keyValuePairs["LeftOrRight"].ToString());
            int TributeCode = int.Parse(keyValuePairs["TributeCode"].ToString());
            int PleaseGodId = int.Parse(keyValuePairs["PleaseGodId"].ToString());

            // The purchase record is found by altar Id and side, and its two fields are reset to
            // 0, the detached state.
            var blessLamp = blessTowerLampBuys.Find(n => n.PleaseGodId == PleaseGodId && n.LampLeftOrRight == LeftOrRight);
            blessLamp.PleaseGodId = 0;
            blessLamp.LampLeftOrRight = 0;

            var pleaseGodRecord = pleaseGodsRecords.Find(n => n.Id == PleaseGodId);
            if (pleaseGodRecord != null) {
                // Side 1 clears LeftLamp and any other value clears RigthLamp. This differs from
                // the placement path above, which ignores values other than 1 and 2.
                if (LeftOrRight == 1)
                {
                    pleaseGodRecord.LeftLamp = 0;
                }
                else
                {
                    pleaseGodRecord.RigthLamp = 0;
                }
            }
            BDFramework.Mgr.ManagerBase<BDFramework.ScreenView.ScreenViewManager, BDFramework.ScreenView.ScreenViewAttribute>.instance.MainLayer.BeginToBack(2);
        }
    }
    /// <summary>
    /// A lamp bought: the lamp page opens again, and with IsBuyLamp set it fetches the bought lamps
    /// (ReceiveGetLamps) before drawing. Otherwise the server's message is shown.
    /// </summary>
    internal static void ReceiveBuyLamp(object obj)
    {
        var a = (ApiResult)obj;
        // The server message is shown before the code is checked, so it appears on success as
        // well.
        CommonUtil.Toast(a.ReturnMessage);
        if (a.ReturnCode == 0)
        {
            IsBuyLamp = true;
            BDFramework.Mgr.ManagerBase<BDFramework.ScreenView.ScreenViewManager, BDFramework.ScreenView.ScreenViewAttribute>.instance.MainLayer.BeginToBack(0);
        }
    }
    /// <summary>
    /// The bought lamps, fetched when the lamp page opens after a purchase: the page is drawn with them.
    /// </summary>
    internal static void ReceiveGetLamps(object obj)
    {
        var a = (ApiResult)obj;
        if (a.ReturnCode == 0)
        {
            // The whole list is replaced with the server's copy, including placement fields that
            // ReceiveTributeLamp had changed locally.
            blessTowerLampBuys = JsonMapper.ToObject<List<BlessTowerLampBuyRecord>>(a.ReturnData);
            Window_DianDengPage._thisPage.LoadPageThis();
        }
        else
        {
            CommonUtil.Toast(a.ReturnMessage);
        }
    }
    /// <summary>
    /// Adds the returned Sincerity to the altar's running total; it does not replace the total. For
    /// example, 10 + 5 becomes 15. A non-zero ReturnCode only shows the server message.
    /// </summary>
    internal static void KowtowRecord(object obj)
    {
        ApiResult a = (ApiResult)obj;
        if (a.ReturnCode != 0)
        {
            CommonUtil.Toast(a.ReturnMessage);
            return;
        }
        JsonData dictionary = JsonMapper.ToObject(a.ReturnData);
        int PleaseGodId = int.Parse(dictionary["PleaseGodId"].ToString());
        int Sincerity = int.Parse(dictionary["Sincerity"].ToString());
        var pleaseGodRecord = pleaseGodsRecords.Find(n => n.Id == PleaseGodId);
        // The altar is not written to PlayerPrefs here, unlike in ReceivePray. The new total and
        // IsKowtow stay in memory until a later save writes the list.
        pleaseGodRecord.Sincerity = pleaseGodRecord.Sincerity + Sincerity;
        pleaseGodRecord.IsKowtow = true;
    }
    /// <summary>
    /// Opens the shop page, loading the shop list first only when none is cached.
    /// </summary>
    public static void ToShop() {
        // A non-empty cached list skips the request. FirstToPage empties the list, so the first
        // shop visit after entering fetches it again.
        if (blessTowerMyGods.Count > 0)
        {
            BDFramework.Mgr.ManagerBase<BDFramework.ScreenView.ScreenViewManager, BDFramework.ScreenView.ScreenViewAttribute>.instance.MainLayer.BeginNavTo("QiFuShopPage");

        }
        else
        {
            BDFramework.Mgr.ManagerBase<BDFramework.ScreenView.ScreenViewManager, BDFramework.ScreenView.ScreenViewAttribute>.instance.MainLayer.BeginNavToLoadApi("QiFuShopPage", () =>{
             // ShopType 0 and a null transform are sent. The second delegate keeps the returned
             // list only on ReturnCode 0 and returns 1 for anything else.
             GetShoppingMall(0, null);
            }, data =>
            {
                var apiResult = (ApiResult)data;
                if (apiResult.ReturnCode == 0)
                {
                    blessTowerMyGods = JsonMapper.ToObject<List<BlessTowerMyGods>>(apiResult.ReturnData);
                    return 0;
                }
                else
                {
                    return 1;
                }
            });
        }
    }




    /// <summary>
    /// Maps codes 4001–4044 to ShenMing entries, and each entry's first argument repeats its key as
    /// a string. The boolean argument is true for 4001–4029 and false for 4030–4044. The dictionary
    /// is public and static and is built once with the class.
    /// </summary>
    public static Dictionary<int, ShenMing> DaoJiaoShenMingDic = new Dictionary<int, ShenMing>() {
        { 4001,new ShenMing("4001",true,"祖天师","顺顺利利","張道陵為道教創始者，尊稱祖天師、三天扶教大法師。一生符籙見長，除妖伏魔，頗著靈異；升仙後，掌管三界鬼神，為歷代帝王所崇奉。天師世家道脈傳承，明太祖賜其「永掌天下道教事」，一統三山符籙。正一道壇尊奉聖像，建醮設天師壇，民眾則建天師宮崇祀。")},
        { 4002,new ShenMing("4002",true,"紫微大帝","事业","紫微大帝是道教四御之一，全称为“中天紫微北极太皇大帝”，紫微又叫紫微垣、紫宫、紫微星，位处三垣之中的中垣。地位仅次于玉皇大帝。道教认为北极星是永远不动的星，位于上天的最中间，位置最高，最为尊贵，是“众星之主”，因此对他极为尊崇。紫微大帝的职能是：执掌天经地纬，以率日月星辰和山川诸神及四时节气等自然现象，能呼风唤雨，役使雷电鬼神。如《九天应元雷声普化天尊玉枢宝经集注》卷上曰：“北极紫微大帝掌握五雷也。”紫微大帝的神诞日为农历的四月十八日。")},
        { 4003,new ShenMing("4003",true,"武财神赵元帅","财运","武财神赵元帅，即财神爷赵公明，因道教神话中封正一玄坛元帅，故又名赵玄坛。其名始见于晋干宝《搜神记》及梁陶弘景《真诰》，本为五方神，后传说他能保病禳灾，主持公道，买卖得利，乃成为财神。")},
        { 4004,new ShenMing("4004",true,"月老","婚姻","月下老人，简称月老，尊称为月老爷、月老公，是道教的神祇之一，为掌管男女婚姻之仙，牵红绳指明婚嫁对象。相传为“媒神”。形象常被塑造成白胡多须，脸泛红光；左手持着姻缘簿，右手拄著拐杖。")},
        { 4005,new ShenMing("4005",true,"斗姥天尊","好运","斗姥天尊是道教信奉的女神。是北斗众星之母，故名斗姥。原为龙汉年间周御王之妃，名紫光夫人。生九子，初生二子为天皇大帝、紫徽大帝；后生七子为：贪狼、巨门、禄 存、文曲、廉贞、武曲、破军七星。四头八臂乘七豕之车，现紫金巨光，大施法力，而扶危护驾。以能消灾解厄，保命延生也。号曰：圣德巨光天后，圆明道姥天尊。")},
        { 4006,new ShenMing("4006",true,"南极仙翁","健康长寿","南极仙翁为元始天王九子，主管长寿，又叫“寿星”，是福、禄、寿三星中的寿星老人，是一身平民装扮，慈眉善目，和蔼可亲。")},
        { 4007,new ShenMing("4007",true,"天乙贵人","贵人","天乙贵人，四柱神煞之一。 甲戊见牛羊，乙己鼠猴乡，丙丁猪鸡位，壬癸兔蛇藏，庚辛逢虎马，此是贵人方。天乙者，乃天上之神，在紫微垣、阊阖门外，与太乙并列，事天皇大帝，下游三辰，家在己丑斗牛之次，出乎己未井鬼之舍，执玉衡较量天人之事，名曰在乙也。其神最尊贵，所至之处，一切凶煞隐然而避。")},
        { 4008,new ShenMing("4008",true,"文昌帝君","学业","文昌帝君是主管文运的神仙，今衍为管理人间读书和考试功名。古时，文章写得好而被朝廷录用为大官的人被誉为是文昌帝君下凡。一般民间认为民间出现过的文曲星包括：比干、范仲淹、文天祥、许仙的儿子许仕林供奉此仙可聪明伶俐，学业进步，考取功名。")},
        { 4009,new ShenMing("4009",true,"关帝","平安","关帝一直是历来民间祭祀的对象，被尊称为“关公”或“关圣帝君”；又经历代朝廷褒封，清代时被奉为“忠义神武灵佑仁勇威显关圣大帝”，崇为“武圣”，与“文圣” 孔子齐名。本为道教的护法四帅之一，如今道教将他作为神来供奉。")},
        { 4010,new ShenMing("4010",true,"福神","佑家","民间传说福神原为岁星，即木星，后逐渐人格化，一说源于太平道所祀三官中的天官，演化为天官赐福之说。福星手抱小儿，象征有子万事足的福气、多福避难、吉星高照、福大财多、寿命长。在家供奉一般放置在客厅，可增添福气、财运、寿元。")},
        { 4011,new ShenMing("4011",true,"送子娘娘","送子","送子娘娘又称“注生娘娘”，是众神之中负责掌管生子的神仙。神像安详端坐，怀抱娃娃 。")},
        { 4012,new ShenMing("4012",true,"太乙救苦天尊","除灾","东极青华大帝又称太乙救苦天尊。太乙救苦天尊有“寻声救苦天尊”、“十方救苦天尊”等号，简称救苦天尊。相传其为玉皇大帝二侍者之一，配合玉帝统御万类。是我国道教继承上古先民信仰而来。道教说他由青玄上帝神化而来，誓愿救度一切众生，所以炁化救苦天尊以度世。")},
        { 4013,new ShenMing("4013",true,"禄星","仕途","禄星，或称子星、跳加官等，为中国神话中的财神，与福星、寿星并称为“福禄寿”的天神，与寿星皆立于福星之侧。禄星是上天主管功名利禄的星官。")},
        { 4014,new ShenMing("4014",true,"牛王","护禽兽","牛王即“牛神”，乃农家敬奉的保护耕牛神，至今泛为家禽守护神仙。")},
        { 4015,new ShenMing("4015",true,"玉皇大帝","祈福延寿","道教认为玉皇为众神之王，在道教神阶中地位极高，神权最大。他布天之德，造化万物，济度群生，权衡三界，统御万灵，而无量度人，为天界至尊之神，万天帝王。")},
        { 4016,new ShenMing("4016",true,"玄天上帝","驱除妖魔","玄天上帝，即真武大帝，或真武、北极真君、元天上帝。真武是古代汉族神话传说中的北方之神玄武，宋时避讳改玄为真，称真武帝，宋朝道教的北方上帝，明朝天子的保护神。")},
        { 4017,new ShenMing("4017",true,"妈祖","保佑船舶","妈祖，以中国东南沿海为中心的海神信仰，又称天上圣母、天后、天后娘娘、天妃、天妃娘娘、湄洲娘妈等。")},
        { 4018,new ShenMing("4018",true,"瑶池金母","健康长寿","“王母娘娘”或称“瑶池金母”是道教上古神灵，也是中国神话中的一位至高无上的女神。汉族民间遂以王母娘娘为长生不老的象征。")},
        { 4019,new ShenMing("4019",true,"太岁星君","消灾免祸","太岁是太岁神的简称，乃道教值年神灵之一，一年一换，当年轮值的太岁神叫值年太岁(流年太岁)。太岁神在所有神中，影响力最大，素有年中天子之称，掌管人世间一年的吉凶祸福。每年都有冲犯太岁的生肖，如属该生肖者，需要祭祀太岁神一年，以求太岁神保佑自己消灾免祸。")},
        { 4020,new ShenMing("4020",true,"灶君司命","掌管全家祸福","灶君司命俗称灶君。掌管人们饮食赐予生活上的便利外。灶君是玉皇大帝派遣到人间考察一家善恶之职的官。灶君左右随侍两神，一捧善罐、一捧恶罐，随时将一家人的行为记录保存于罐中，年终时上天述职言一家一年善恶，以定来年吉凶。祭灶神象征着祈求降福免灾的意思。")},
        { 4021,new ShenMing("4021",true,"文财神","智慧财","财帛星君中国民间信仰的一位财神，属于文财神，又称增福相公，增福财神，福善平施公。财帛星君李诡祖是一位身着锦衣，腰扎玉带，捧着一只金元宝，相貌厚重，乃富贵无限之相的官员。文财神主管智慧财，最适合白领人士供奉。")},
        { 4022,new ShenMing("4022",true,"黄大仙","有求必应","大仙得道后易名赤初平，号黄大仙，故号称“赤松仙子”。中国民间流传其法力高强，能够点石成金。传说因为炼丹得道、羽化登天，而且以“药方”度人成仙，得到人们的信仰和崇祀。香港著名的黄大仙祠就是供奉他的，终日香火不断。")},
        { 4023,new ShenMing("4023",true,"富财神","以财生财","明初钜富沈万三传说拥有聚宝盆,财可敌国,甚至能和朱元璋竞筑南京城,被奉作富财神。富财神主要讲究以财生财，最适合投资、理财人士供奉。")},
        { 4024,new ShenMing("4024",true,"土地公","家宅平安","土地公又称福德正神，在民间，土地公也被视为财神与福神，民间相信「有土斯有财」，因此土地公被商家奉为守护神。据说他还能使五谷丰收，因此，很多人就把土地公迎进家里祭拜。")},
        { 4025,new ShenMing("4025",true,"偏财神","运气财","最早到东南亚经商，被称作「大伯公」﹝土地公﹞的华侨苏福禄，由於开偏远地区之利，被当作职司「偏」远财富的偏财神。偏财神主管运气财。主管赌运，彩票类财运。")},
        { 4026,new ShenMing("4026",true,"车公","英勇神武","车公又称车大元帅，相传车公为南宋末年时的一名勇将，因勘平江南之乱有功，被封为大元帅。后来，蒙古大军犯境，宋军无力反抗，宋帝昺南下避难，车公一直护驾到香港，在途中不幸病逝。乡民为念他生前贞忠英勇，便为他立庙供奉。")},
        { 4027,new ShenMing("4027",true,"龙母娘娘","仁慈博爱","传说龙母乃是一名姓温名媪的女子，温媪因为豢龙和利泽天下被百姓尊称为龙母。成为造福百姓的神女，深受崇拜。龙母的高尚品德和无私的贡献，被誉为“母仪龙德”、“西江神源”之尊称。")},
        { 4028,new ShenMing("4028",true,"地官大帝","赦罪","清虚大帝，又名赦罪地官，地官名为中元二品赦罪地官。地官由元洞混灵之气和极黄之精结成，总主五帝五岳诸地神仙。每逢七月十五日，即来人间，校戒罪福，为人赦罪。道经称：天官赐福，地官赦罪，水官解厄。")},
        { 4029,new ShenMing("4029",true,"水官大帝","解厄","洞阴大帝，又名解厄水官，水官名为下元三品解厄水官。水官由风泽之气和晨浩之精结成，总主水中诸大神仙。每逢十月十五日，即来人间，校戒罪福，为人消灾。道经称：天官赐福，地官赦罪，水官解厄。")},
        { 4030,new ShenMing("4030",false,"大日如来","光明、理智","大日如来（梵文：Mahāvairocana），释迦牟尼佛的三身之一。是表示绝对真理的佛身。在汉译中，又有摩诃毗卢遮那、毗卢遮那、遍一切处、光明遍照等名号，是密教最根本的本尊，在金刚界与胎藏界两部密教大法中，都是法身如来，是法界体性自身，是实相所现的根本佛陀。")},
        { 4031,new ShenMing("4031",false,"阿弥陀佛","光明、智慧","阿弥陀佛（梵文：Amitābha），又名无量佛、无量光佛、无量寿佛等。大乘经载，阿弥陀佛在过去久远劫时曾立大愿，建立西方净土，广度无边众生，成就无量庄严功德，为大乘佛教所广为崇敬和弘扬。大乘佛经主要如《无量寿经》、《阿弥陀经》、《观无量寿佛经》，对阿弥陀佛及其西方极乐世界均有详述。大乘佛教流传之地，如中国、日本等大乘教区，阿弥陀佛信仰也尤为繁盛和重要。而汉传佛教的净土宗，则完全以往生阿弥陀佛的西方净土作为专修的法门。")},
        { 4032,new ShenMing("4032",false,"释迦牟尼佛","慈悲、清净","佛教的创立者释迦牟尼（佛陀），是古代中印度迦毗罗卫国的释迦族人，他存在于西元前第一个千年的中期。此时商品贸易的繁荣促使了刹帝利阶层的崛起，构成阻碍的传统婆罗门教权威地位被削弱，思想界活跃着包括佛教在内的沙门思潮。释迦牟尼的生平，没有引起早期三藏编者的重视，他们只是尽量详细记录导师的言词；更详尽的叙述和更传奇的故事在后来才被精心编造出来。关于佛陀的形象，相对可靠的是一个基本轮廓。他成长于富裕的环境，娶妻生子后，大概29岁时出家；所学的禅定和苦行都无法解决问题；约35岁时得到佛陀的自觉。余生的岁月，他的足迹遍布恒河流域，向各阶层说法教化。他对外道思想所做的扬弃，纠正了时代文明的某些偏失，也维护了刹帝利的阶级利益，使他被尊称为释迦族的圣人。")},
        { 4033,new ShenMing("4033",false,"观音菩萨","平等、慈悲","观世音菩萨（梵文：Avalokiteśvara），观世音是鸠摩罗什的旧译，玄奘新译为观自在，中国每略称为观音。观世音菩萨是佛教中慈悲和智慧的象征，无论在大乘佛教还是在民间信仰，都具有极其重要的地位。以观世音菩萨为主导的大慈悲精神，被视为大乘佛教的根本。佛经上说，观世音是过去的正法明如来所现化，他在无量国土中，以菩萨之身到处寻声救苦。观世音与阿弥陀佛有着特殊的关系。他是西方三圣中的一尊，也是一生补处的法身大士，是继承阿弥陀佛位的菩萨，而且还有说观世音就是阿弥陀佛的化身。观世音菩萨具有平等无私的广大悲愿，当众生遇到任何的困难和苦痛， 如能至诚称念观世音菩萨，就会得到菩萨的救护。而且，观世音菩萨最能适应众生的要求，对不同的众生，便现化不同的身相，说不同的法门。 在佛教的众多菩萨中，观世音菩萨也最为民间所熟知和信仰。")},
        { 4034,new ShenMing("4034",false,"文殊菩萨","智慧、理性","文殊菩萨（梵文：Mañjuśrī），音译作文殊师利、曼殊室利、满祖室哩，意译为妙德、妙吉祥、妙乐、法王子。又称文殊师利童真、孺童文殊菩萨。为佛教四大菩萨之一。与般若经典关系甚深，故称为大智文殊师利菩萨。或谓其为已成之佛，如首楞严三昧经卷下载，过去久远劫有龙种上如来，于南方平等世界成无上正等觉，寿四百四十万岁而入涅盘，彼佛即今之文殊师利法王子。或谓其为实在人物，如文殊师利般涅槃经谓，此菩萨生于舍卫国多罗聚落梵德婆罗门家，生时屋宅化如莲花，由其母之右胁出生，后至释迦牟尼佛所出家学道。此外，亦有说文殊菩萨为诸佛菩萨之父母者。一般称文殊师利菩萨，与普贤菩萨同为释迦佛之胁侍，分别表示佛智、佛慧之别德。")},
        { 4035,new ShenMing("4035",false,"普贤菩萨","实践、实行","普贤菩萨摩诃萨是大乘菩萨行的大愿大行的代表，象征着中国大乘佛教的精神。在《华严经》中明示，一切佛法归于毗卢遮那佛及文殊菩萨、普贤菩萨二大士，三者并称“华严三圣”，其中普贤菩萨代表一切菩萨行德本体。善财以十信后心，受文殊教，遍参知识，随闻随证。末后至普贤菩萨所，蒙其加被开示，所证与普贤等，与诸佛等。普贤为其称赞如来胜妙功德，令其发十大愿王，以此功德，回向往生西方极乐世界，以期圆满佛果。并劝尽华藏世界海诸菩萨，一致同行，求生西方。普贤菩萨代表一切诸佛的理德与定德，与文殊菩萨摩诃萨的智德证德相对，两者并为无上释尊的两大胁侍。他的坐骑为六牙白象，六牙代表六种清静，四足代表四种功德。")},
        { 4036,new ShenMing("4036",false,"药师佛","健康、快乐","药师佛全称药师琉璃光如来又名药师如来（梵文：Bhaiṣajyaguru），也有人称大医王佛、医王善逝或消灾延寿药师佛，为东方琉璃净土的教主。为药师本用以比喻能治众生贪、瞋、痴的医师。在中国佛教一般用以祈求消灾延寿。药师琉璃光佛也叫“饮光如来”，据佛教传说，药师佛行菩萨道时，所发之十二大愿（又称十二上愿）。每愿都为了满众生愿，拔众生苦，医众生病.成佛后，他始终实践着大愿，一般人都称念他为“消灾延寿药师佛”。")},
        { 4037,new ShenMing("4037",false,"弥勒菩萨","喜悦、包容","弥勒佛，生于南天竺婆罗门家，与释迦牟尼佛是同时代人。后来随释迦出家，成为佛弟子，他在释迦入灭之前先行入灭，为一生补处菩萨，生于兜率天内院。之后因缘成熟时，从兜率天宫下生人间，绍释迦如来之佛位，到那时，娑婆世界（即我们所生活的世间）阎浮提有翅头末城，其王名儴佉的，弥勒届时将托生于此城中一个名叫修梵摩的大臣家中，降生、出家、成道、说法，其经历一如释迦牟尼佛。于华林园龙华树下成正觉，以三会说法化度无量无边的众生。初过去之弥勒，值佛而修得慈心三昧，故称为慈氏。乃至成佛，犹立是名也（所以虽然名义上称之为“弥勒佛”，实际上其仍为菩萨）。")},
        { 4038,new ShenMing("4038",false,"地藏菩萨","孝敬、宝藏","地藏菩萨（梵文：Ksitigarbha），因其“安忍不动，犹如大地，静虑深密，犹如秘藏”，所以得名。佛典载，地藏菩萨在过去世中，曾经几度救出自己在地狱受苦的母亲；并在久远劫以来就不断发愿要救度一切罪苦众生尤其是地狱众生。所以这位菩萨同时以“大孝”和“大愿”的德业被佛教广为弘传。也因此被普遍尊称为“大愿地藏王菩萨”，并且成为了汉传佛教的四大菩萨之一。唐朝来华求法的地藏比丘被认为是地藏菩萨的化身。这位出身新罗王族的僧人所在的安徽九华山也被视为地藏菩萨的应化道场，并因此成为了中国佛教四大名山之一，千百年来香火鼎盛。")},
        { 4039,new ShenMing("4039",false,"大势至菩萨","喜舍、定相","大势至菩萨，又称得大势菩萨或大精进菩萨，简称为势至（梵文：Mahās-thāmaprāpta）。据《悲华经》卷二称，删提岚世界的无诤念王有一千个儿子，长子名不眴，次子名尼摩。后无诤念王成佛为阿弥陀如来，不眴太子为观世音菩萨。而尼摩太子则成了大势至菩萨。菩萨跟随佛学法修菩萨行，经过许多阶段之后，才可成佛。菩萨中经历所有的阶段达到最高位的菩萨，就是一生补处菩萨。只要结束菩萨生涯，在下一阶段的生涯中就定可成佛。若以三尊的形式表现佛陀时，必有一生补处菩萨随侍左右，且组合是一定的。阿弥陀佛其左右胁侍的就是观世音菩萨和大势至菩萨，三位合称“西方三圣”或“阿弥陀三尊”。大势至菩萨在中国民间信仰中的影响要远逊于观世音菩萨。大势至菩萨几乎没有单独供奉的。其形象据《观无量寿经》载，身放紫金色光，法相与装饰皆同于观音菩萨。二者的主要区别是：大势至菩萨头上的宝冠有定瓶为标志，而观音菩萨头上的宝冠则以一小化佛为标志。作为阿弥陀来迎时的随侍，观音菩萨手拿金莲台，大势至菩萨则合掌。")},
        { 4040,new ShenMing("4040",false,"不动尊菩萨","理性、智慧之光明","不动明王，即不动尊菩萨（梵文：为Acalanatha），意为不动尊或无动尊，教界称为“不动明王”，亦谓之不动使者。“不动”，乃指慈悲心坚固，无可撼动，“明”者，乃智慧之光明，“王”者，驾驭一切现象者。依密教三轮身之分类而总判，不动明王为一切诸佛教令轮身，故又称为诸明王之王，五大明王之主尊。就金刚胎藏两部而分别其德，五方佛，各有三轮身。中央毗卢遮那佛为自性轮身，金刚般若蜜多菩萨为正法轮身，不动明王为教令轮身。所以不动明王是奉大日如来教令，示现忿怒形降伏一切恶魔之大威势明王。他的身相是对那些顽固不化、执迷不误、受魔障遮蔽的众生而变化的，以喝醒众生和吓退魔障。 不动明王其誓愿为“见我身者发菩提心，闻我名者断恶修善，闻我法者得大智能，知我心者即身成佛。”威力甚大，不动明王法像不论汉地佛教或藏传佛教，都重视修习本尊法门，又被称作大威力不动明王或常住金刚。")},
        { 4041,new ShenMing("4041",false,"韦陀菩萨","无私、驱邪","韦陀菩萨是佛的护法神（佛教中另外还有一位护法天神韦天将军）。相传他姓韦名琨，是南方增长天王属下八大神将之一，位居32员神将之首（四大天王每人手下有八神将）。有的人把韦陀与韦天将军相混）。据说，在释迦佛入涅时，邪魔把佛的遗骨抢走，韦陀及时追赶，奋力夺回。因此佛教便把他作为驱除邪魔，保护佛法的天神。《大藏经》记载韦驮菩萨生于农历六月初三日，常在娑婆世界，拥三洲大法轮，一十八世为将军身，五十四世为宰相，造亭接众一百二十所，开井一百三十口，造僧袈裟及碧树钵八百万，设僧尼浴池，砌大路四十八条，造佛寺四十六所。每世造旃檀香佛一千尊，高丈六尺，每尊佛前造金宝塔一座，各高七尺；每世造《大藏经》一百藏。一十七世为真童身。宝华琉璃佛会上成道，号普眼菩萨；释迦佛会上，名真童身菩萨。手持金刚宝杵重八万四千斤，金刚不坏身，发大誓愿，佛佛出世拥护佛法。头戴凤翅兜鍪盔。足穿乌云皂履，身披黄锁子甲。若人发愿造印图文一张，乃至千万张，无病延年，菩提心不退，功德无量矣！")},
        { 4042,new ShenMing("4042",false,"准提菩萨","聪慧、和谐","准提菩萨汉译有准胝观音、准提佛母、七俱胝佛母等名。准提菩萨为显密佛教徒所知的大菩萨，在禅宗，则称之为天人丈夫观音。在中国佛教徒的心目中，准提菩萨是一位感应甚强、对崇敬者至为关怀的大菩萨，更是三世诸佛之母，他的福德智慧无量，功德广大、感应至深，满足众生世间、出世间的愿望，无微不至的守护众生。修学准提咒并没有任何限制，不分任何身份者，都可以修学诵持的，依此也可看出准提菩萨的慈悲。在《准提陀罗尼经》中记载，佛陀为了愍念未来的薄福恶业众生，所以入于准提三摩地，宣说过去七俱胝佛所说的准提咒。称为神咒之王的准提神咒，其加持威力不可思议，他的感应甚为疾速与强大，持诵者可祈求聪明智慧，辩论胜利、夫妇相互敬爱、使他人生起敬爱、增进人际关系、求得子嗣、延长寿命、治疗疾病、灭除罪业、祈求降雨、脱离拘禁以及远离恶鬼、恶贼之难等等，种种的祈愿，无不满足。")},
        { 4043,new ShenMing("4043",false,"虚空藏菩萨","诚实、富有","虚空藏（梵文：ākāśagarbha）菩萨摩诃萨，密号库藏金刚。中国大乘佛教八大菩萨摩诃萨之一。虚空藏菩萨摩诃萨在无量菩萨中专主智慧、功德和财富。因尊上智慧、功德、财富如虚空一样广阔无边，并能满足世间一切如法持戒者的善求善愿，使无量无边众生获得无穷利益，故有此虚空藏圣名。")},
        { 4044,new ShenMing("4044",false,"千手观音菩萨","慈悲、智慧圆满","千手观音又称千手千眼观世音、千眼千臂观世音等，是我国民间信仰的四大菩萨之一。千手观音是是阿弥陀佛的左胁侍，与阿弥陀佛、大势至菩萨合称为“西方三圣”。千手观音为观音部果德之尊。“千”为无量及圆满之义，以“千手”表示大慈悲的无量广大，以“千眼”代表智慧的圆满无碍。根据《陀罗尼经》云：千手千眼观世音能利益安乐一切众生，随众生之机，相应五部五种法，而满足一切愿求。")},

    };
    
}
