public partial class NativeData
{
    /// <summary>
    /// Looks up a fixed description of how one room type rates when it sits in one of eight house
    /// positions. js picks the position group and bj the room. The result is a single display
    /// string: a heading before the asterisk, then three newline-separated parts (the verdict, the
    /// luck index and an explanatory paragraph). Nothing is computed. Every answer is a literal
    /// chosen by two nested string switches, so adding a room or a group means adding a case to
    /// each switch it belongs to.
    /// </summary>
    public static string getBzfs_js(string js, string bj)
    {
        // Starts empty and stays empty when either key goes unmatched. That includes a null js or
        // bj, because a string switch with no null case matches none of its labels. Callers
        // therefore get an empty string, not null or an exception, and an empty result is the only
        // sign of an unknown pair.
        string bzfs_js = "";
        // Keys are compared by exact, case-sensitive string equality with no trimming, so labels
        // must match these literals character for character; a stray space yields the empty
        // result. Each of the eight group labels maps to one named position that appears in its
        // texts. Every inner switch recognises the same seven room labels.
        switch (js)
        {
            // 婚变 corresponds to the 六煞 position. It is rated at ±50%: door, study, living room,
            // dining room and bedroom get -50%, kitchen and bathroom get +50%, and balcony gets
            // 0%.
            case "婚变":
                // Inner switch on the room label. Within every group the same sign rule holds:
                // kitchen and bathroom take the opposite sign from door, study, living room,
                // dining room and bedroom, and balcony is always 0%. So one magnitude per group
                // fixes all seven indexes, with the 祸害 group as the only exception.
                switch (bj)
                {
                    case "大门":
                        // Layout, read from this string: the heading 大门在六煞位上, an asterisk, the
                        // verdict line, a newline, the index line, a newline and the paragraph.
                        // The verdict word always agrees with the index: 吉利 for positive, 不吉利 for
                        // negative, 不好不坏 for 0%. Both are wrapped in the same red color markup tag
                        // whatever the rating, so colour does not tell good from bad.
                        bzfs_js = "大门在六煞位上*吉凶情况：<color=#ff0000>不吉利</color>\n吉祥指数：<color=#ff0000>-50%</color>\n大门位于住宅的六煞位，是不合适的。大门是引气入宅的主要通道，同时也是住宅的财富位，而六煞位是代表烦恼与是非多，易失眠，判断错误，贪花恋酒，爱情反复，感情容易出问题。大门在六煞位上对于财运、健康、家庭稳定都会有破坏作用。";
                        break;
                    case "阳台":
                        // The balcony text is the same in every group apart from the position
                        // name. Its verdict is always 不好不坏 with an index of 0%.
                        bzfs_js = "阳台在六煞位上*吉凶情况：<color=#ff0000>不好不坏</color>\n吉祥指数：<color=#ff0000>0%</color>\n阳台位于住宅的六煞位，属于不好也不坏。阳台是住宅气场流通的地方，单独而言没有太苛刻的追求，坐落于什么方位影响不大，但是需要注意阳台的摆设与其它布局的关系。";
                        break;
                    case "书房":
                        bzfs_js = "书房在六煞位上*吉凶情况：<color=#ff0000>不吉利</color>\n吉祥指数：<color=#ff0000>-50%</color>\n书房位于住宅的六煞位，是不合适的。六煞位代表疾病临身，烦恼多，是非多，判断上易出现错误。而书房是住宅中学习办公的地方，家庭成员在六煞位上学习办公会受到六煞位的负面能量影响，学业和事业上的发展动力受阻，难以进步。";
                        break;
                    case "客厅":
                        bzfs_js = "客厅在六煞位上*吉凶情况：<color=#ff0000>不吉利</color>\n吉祥指数：<color=#ff0000>-50%</color>\n客厅位于住宅的六煞位，是不合适的。客厅是全家人聚餐、休闲、活动的共同空间，又是家中领导中心的象征，而六煞位是代表烦恼与是非多，易失眠，判断错误，贪花恋酒，爱情反复，感情容易出问题。大门在六煞位上对于财运、健康、家庭稳定都会有破坏作用。";
                        break;
                    case "厨房":
                        // The kitchen gets the positive sign here because its text treats it as an
                        // inauspicious room offsetting an inauspicious position. In the auspicious
                        // groups the same reasoning gives it the negative sign.
                        bzfs_js = "厨房在六煞位上*吉凶情况：<color=#ff0000>吉利</color>\n吉祥指数：<color=#ff0000>50%</color>\n厨房位于住宅的六煞位，是比较合适的。厨房是进水和出水的地方，又称水口，但在风水学角度来说其实是属于凶位。而六煞位属于凶位，厨房落于六煞位时反而会制衡双方的凶性，给家庭带来好的运气。";
                        break;
                    case "餐厅":
                        bzfs_js = "餐厅在六煞位上*吉凶情况：<color=#ff0000>不吉利</color>\n吉祥指数：<color=#ff0000>-50%</color>\n餐厅位于住宅的六煞位，是不合适的。六煞位是代表口舌是非，婚外情，疾病临身，烦恼多，是非多，易失眠，判断上易出错误。而家庭成员在六煞位上进餐会受六煞位的负面影响，对于财运、健康、家庭稳定都会起到破坏作用。";
                        break;
                    // The match key is 卫生间 while the returned text calls the room 洗手间, so callers
                    // must pass 卫生间. Passing 洗手间 matches no case and returns the empty string.
                    case "卫生间":
                        bzfs_js = "洗手间在六煞位上*吉凶情况：<color=#ff0000>吉利</color>\n吉祥指数：<color=#ff0000>50%</color>\n洗手间位于住宅的六煞位，是比较合适的。洗手间是人排泄大小便和洗澡的地方，风水学来说属于凶的性质，而六煞位属于凶位，洗手间位于六煞位上反而会制衡双方的凶性，给家庭成员带来好的运气。";
                        break;
                    case "卧室":
                        bzfs_js = "卧室在六煞位上*吉凶情况：<color=#ff0000>不吉利</color>\n吉祥指数：<color=#ff0000>-50%</color>\n卧室位于住宅的六煞位，是不合适的。六煞位是代表口舌是非，婚外情，疾病临身，烦恼多，是非多，易失眠，判断上易出错误。而人生中有三分之一的时间是处于卧室中的，受六煞位的影响，卧室的主人事业财运都会有坏的影响，容易破财，家庭，婚姻不和谐，容易生病。";
                        break;
                }
                // The outer case must end in break even after the inner switch, because C# forbids
                // falling into the next case label. A room label not matched in this group also
                // ends up here and leaves the result empty.
                break;
            // 财位 corresponds to 伏位, the smallest symmetric magnitude at ±25%. Door, study, living
            // room, dining room and bedroom get +25%, kitchen and bathroom get -25%.
            case "财位":
                switch (bj)
                {
                    case "大门":
                        bzfs_js = "大门在伏位上*吉凶情况：<color=#ff0000>吉利</color>\n吉祥指数：<color=#ff0000>25%</color>\n大门位于住宅的伏位，是比较合适的。大门是引气入宅的主要通道，同时也是住宅的财富位，而伏位是可以令主人对赚钱敏感、增强家庭观念重与财运，大门在伏位上会给主人带来财运，促进家庭和谐。";
                        break;
                    case "阳台":
                        bzfs_js = "阳台在伏位上*吉凶情况：<color=#ff0000>不好不坏</color>\n吉祥指数：<color=#ff0000>0%</color>\n阳台位于住宅的伏位，属于不好也不坏。阳台是住宅气场流通的地方，单独而言没有太苛刻的追求，坐落于什么方位影响不大，但是需要注意阳台的摆设与其它布局的关系。";
                        break;
                    case "书房":
                        bzfs_js = "书房在伏位上*吉凶情况：<color=#ff0000>吉利</color>\n吉祥指数：<color=#ff0000>25%</color>\n书房位于住宅的伏位，是比较合适的。伏位具有一切平静，无口舌是非，小人退避的作用，对于需要静心读书、处理工作的人来说是很好的，而且还有促进财运的作用，会令家庭成员财运、办事效率都会有所提高。";
                        break;
                    case "客厅":
                        bzfs_js = "客厅在伏位上*吉凶情况：<color=#ff0000>吉利</color>\n吉祥指数：<color=#ff0000>25%</color>\n客厅位于住宅的伏位，是比较合适的。客厅是全家人聚会、休闲、活动的共同空间，又是家中的领导中心的象征，而伏位对赚钱敏感、增强家庭观念重与财运、令小人退避，家庭成员受到伏位的作用会往好的方向发展。";
                        break;
                    case "厨房":
                        // One of the two negative entries in the 伏位 group; the bathroom below is
                        // the other. Both follow the kitchen-and-bathroom sign flip.
                        bzfs_js = "厨房在伏位上*吉凶情况：<color=#ff0000>不吉利</color>\n吉祥指数：<color=#ff0000>-25%</color>\n厨房位于住宅的伏位，是不合适的。厨房是煮食的地方，但落于主人住宅的伏位，家宅成员健康变差，是非多，经常吵架，主男性容易出现外遇。还容易影响心，眼，皮肤，血液循环，容易得喉咙，肺，骨，痔疮等问题。";
                        break;
                    case "餐厅":
                        bzfs_js = "餐厅在伏位上*吉凶情况：<color=#ff0000>吉利</color>\n吉祥指数：<color=#ff0000>25%</color>\n餐厅位于住宅的伏位，是比较合适的。伏位对赚钱敏感、增强家庭观念重与财运、令小人退避，而家庭成员在伏位上进餐会受伏位的正能量影响，对家庭和事业运都会有好的促进作用。";
                        break;
                    case "卫生间":
                        bzfs_js = "洗手间在伏位上*吉凶情况：<color=#ff0000>不吉利</color>\n吉祥指数：<color=#ff0000>-25%</color>\n洗手间位于住宅的伏位，是不合适的。洗手间是人排泄大小便和洗澡的地方，风水学来说属于凶的性质，而伏位属于吉位，洗手间位于伏位上并不能化解洗手间的凶煞之气，发挥不出伏位的作用。";
                        break;
                    case "卧室":
                        bzfs_js = "卧室在伏位上*吉凶情况：<color=#ff0000>吉利</color>\n吉祥指数：<color=#ff0000>25%</color>\n卧室位于住宅的伏位，是比较合适的。伏位具有缓和性的扩散作用，令人对赚钱敏感、增强家庭观念重，促进家庭和谐和事业财运。而人生中有三分之一的时间是处在卧室中的，受伏位的正能量影响对家庭稳定和事业都会有好的影响作用。";
                        break;
                }
                break;
            // 小人 corresponds to 五鬼 at ±75%, with the same sign pattern as 六煞. The five ordinary
            // rooms get -75%, kitchen and bathroom get +75%.
            case "小人":
                switch (bj)
                {
                    case "大门":
                        bzfs_js = "大门在五鬼位上*吉凶情况：<color=#ff0000>不吉利</color>\n吉祥指数：<color=#ff0000>-75%</color>\n大门位于住宅的五鬼位，是不合适的。大门是引气入宅的主要通道，同时也是住宅的财富位，而五鬼位是代表人缘不佳，容易令人烦躁，做事容易碰壁、徒劳无功，得不到回报，容易破财。大门位于五鬼位上对于财运、健康、家庭稳定都会有破坏作用。";
                        break;
                    case "阳台":
                        bzfs_js = "阳台在五鬼位上*吉凶情况：<color=#ff0000>不好不坏</color>\n吉祥指数：<color=#ff0000>0%</color>\n阳台位于住宅的五鬼位，属于不好也不坏。阳台是住宅气场流通的地方，单独而言没有太苛刻的追求，坐落于什么方位影响不大，但是需要注意阳台的摆设与其它布局的关系。";
                        break;
                    case "书房":
                        bzfs_js = "书房在五鬼位上*吉凶情况：<color=#ff0000>不吉利</color>\n吉祥指数：<color=#ff0000>-75%</color>\n书房位于住宅的五鬼位，是不合适的。五鬼位是代表人缘不佳，容易令人烦躁，做事容易碰壁、徒劳无功，得不到回报。而书房是住宅中学习办公的地方，家庭成员在五鬼位上学习办公会受到五鬼位的负面能量影响，学业和事业上的发展动力受阻，难以进步。";
                        break;
                    case "客厅":
                        bzfs_js = "客厅在五鬼位上*吉凶情况：<color=#ff0000>不吉利</color>\n吉祥指数：<color=#ff0000>-75%</color>\n客厅位于住宅的五鬼位，是不合适的。客厅是全家人聚餐、休闲、活动的共同空间，又是家中领导中心的象征，而五鬼位是代表人缘不佳，容易令人烦躁，做事容易碰壁、徒劳无功，得不到回报，容易破财，对于财运、健康、家庭稳定都会有破坏作用。";
                        break;
                    case "厨房":
                        bzfs_js = "厨房在五鬼位上*吉凶情况：<color=#ff0000>吉利</color>\n吉祥指数：<color=#ff0000>75%</color>\n厨房位于住宅的五鬼位，是比较合适的。厨房是进水和出水的地方，又称水口，但在风水学角度来说其实是属于凶位。而五鬼位属于凶位，厨房落于五鬼位时反而会制衡双方的凶性，给家庭带来好的运气。";
                        break;
                    case "餐厅":
                        bzfs_js = "餐厅在五鬼位上*吉凶情况：<color=#ff0000>不吉利</color>\n吉祥指数：<color=#ff0000>-75%</color>\n餐厅位于住宅的五鬼位，是不合适的。五鬼位是代表人缘不佳，容易令人烦躁，做事容易碰壁、徒劳无功，得不到回报，容易破财。而家庭成员在五鬼位上进餐会受五鬼位的负面影响，对于财运、健康、家庭稳定都会起到破坏作用。";
                        break;
                    case "卫生间":
                        bzfs_js = "洗手间在五鬼位上*吉凶情况：<color=#ff0000>吉利</color>\n吉祥指数：<color=#ff0000>75%</color>\n洗手间位于住宅的五鬼位，是比较合适的。洗手间是人排泄大小便和洗澡的地方，风水学来说属于凶的性质，而五鬼位属于凶位，洗手间位于五鬼位上反而会制衡双方的凶性，给家庭成员带来好的运气。";
                        break;
                    case "卧室":
                        bzfs_js = "卧室在五鬼位上*吉凶情况：<color=#ff0000>不吉利</color>\n吉祥指数：<color=#ff0000>-75%</color>\n卧室位于住宅的五鬼位，是不合适的。五鬼位是代表人缘不佳，容易令人烦躁，做事容易碰壁、徒劳无功，得不到回报，容易破财。而人生中有三分之一的时间是处于卧室中的，受五鬼位的影响，卧室的主人事业财运都会有坏的影响，容易破财，家庭，婚姻不和谐，容易生病。";
                        break;
                }
                break;
            // 祸害 uses its own name as the position. It is the only group whose magnitudes differ
            // by sign: the five ordinary rooms get -20% while kitchen and bathroom get +25%. Its
            // indexes therefore cannot be derived by flipping a single number.
            case "祸害":
                switch (bj)
                {
                    case "大门":
                        bzfs_js = "大门在祸害位上*吉凶情况：<color=#ff0000>不吉利</color>\n吉祥指数：<color=#ff0000>-20%</color>\n大门位于住宅的祸害位，是不合适的。大门是引气入宅的主要通道，同时也是住宅的财富位，而祸害位是代表口舌是非，易惹官非，被人出卖，身体易出问题，交通事故，易结仇破财。大门位于祸害位对于财运、健康、家庭稳定都会有破坏作用。";
                        break;
                    case "阳台":
                        bzfs_js = "阳台在祸害位上*吉凶情况：<color=#ff0000>不好不坏</color>\n吉祥指数：<color=#ff0000>0%</color>\n阳台位于住宅的祸害位，属于不好也不坏。阳台是住宅气场流通的地方，单独而言没有太苛刻的追求，坐落于什么方位影响不大，但是需要注意阳台的摆设与其它布局的关系。";
                        break;
                    case "书房":
                        bzfs_js = "书房在祸害位上*吉凶情况：<color=#ff0000>不吉利</color>\n吉祥指数：<color=#ff0000>-20%</color>\n书房位于住宅的祸害位，是不合适的。祸害位是代表丝毫无上进心，易被琐碎的杂事干扰，易疲倦、虚弱，对自己失去信心，懒散。而书房是住宅中学习办公的地方，家庭成员在祸害位上学习办公会受到祸害位的负面能量影响，学业和事业上的发展动力受阻，难以进步。";
                        break;
                    case "客厅":
                        bzfs_js = "客厅在祸害位上*吉凶情况：<color=#ff0000>不吉利</color>\n吉祥指数：<color=#ff0000>-20%</color>\n客厅位于住宅的祸害位，是不合适的。客厅是全家人聚餐、休闲、活动的共同空间，又是家中领导中心的象征，而祸害位代表口舌是非，易惹官非，被人出卖，身体易出问题，交通事故，易结仇破财。对于财运、健康、家庭稳定都会有破坏作用。";
                        break;
                    case "厨房":
                        // +25% rather than +20%. A change to this group's magnitude has to be made
                        // separately for the positive and negative entries.
                        bzfs_js = "厨房在祸害位上*吉凶情况：<color=#ff0000>吉利</color>\n吉祥指数：<color=#ff0000>25%</color>\n厨房位于住宅的祸害位，是比较合适的。厨房是进水和出水的地方，又称水口，但在风水学角度来说其实是属于凶位。而祸害位属于凶位，厨房落于祸害位时反而会制衡双方的凶性，给家庭带来好的运气。";
                        break;
                    case "餐厅":
                        bzfs_js = "餐厅在祸害位上*吉凶情况：<color=#ff0000>不吉利</color>\n吉祥指数：<color=#ff0000>-20%</color>\n餐厅位于住宅的祸害位，是不合适的。祸害位是代表口舌是非，易惹官非，被人出卖，身体易出问题，交通事故，易结仇破财。而家庭成员在祸害位上进餐会受祸害位的负面能量影响，对于财运、健康、家庭稳定都会起到破坏作用。";
                        break;
                    case "卫生间":
                        bzfs_js = "洗手间在祸害位上*吉凶情况：<color=#ff0000>吉利</color>\n吉祥指数：<color=#ff0000>25%</color>\n洗手间位于住宅的祸害位，是比较合适的。洗手间是人排泄大小便和洗澡的地方，风水学来说属于凶的性质，而祸害位属于凶位，洗手间位于祸害位上反而会制衡双方的凶性，给家庭成员带来好的运气。";
                        break;
                    case "卧室":
                        bzfs_js = "卧室在祸害位上*吉凶情况：<color=#ff0000>不吉利</color>\n吉祥指数：<color=#ff0000>-20%</color>\n卧室位于住宅的祸害位，是不合适的。祸害位代表口舌是非，易惹官非，被人出卖，身体易出问题，交通事故，易结仇破财。而人生中有三分之一的时间是处于卧室中的，受祸害位的影响，卧室的主人事业财运都会有坏的影响，容易破财，家庭、婚姻不和谐，容易生病或出交通事故。";
                        break;
                }
                break;
            // 健康 corresponds to 天医, an auspicious group at ±50%. The five ordinary rooms get +50%,
            // kitchen and bathroom get -50%.
            case "健康":
                switch (bj)
                {
                    case "大门":
                        bzfs_js = "大门在天医位上*吉凶情况：<color=#ff0000>吉利</color>\n吉祥指数：<color=#ff0000>50%</color>\n大门位于住宅的天医位，是比较合适的。大门是引气入宅的主要通道，同时也是住宅的财富位，而天医位是代表烦恼少，身体健康，多贵人，财运平顺，升迁管道顺畅，考试顺利，对于家庭成员的学业和事业都会有很好的促进作用。";
                        break;
                    case "阳台":
                        bzfs_js = "阳台在天医位上*吉凶情况：<color=#ff0000>不好不坏</color>\n吉祥指数：<color=#ff0000>0%</color>\n阳台位于住宅的天医位，属于不好也不坏。阳台是住宅气场流通的地方，单独而言没有太苛刻的追求，坐落于什么方位影响不大，但是需要注意阳台的摆设与其它布局的关系。";
                        break;
                    case "书房":
                        bzfs_js = "书房在天医位上*吉凶情况：<color=#ff0000>吉利</color>\n吉祥指数：<color=#ff0000>50%</color>\n书房位于住宅的天医位，是比较合适的。天医位代表延年益寿，烦恼少，身强体健且得贵人提携，一切顺利。而书房是住宅中学习办公的地方，对于需要静心读书、处理工作的人来说天医位是很好的，而且还有促进事业财运的作用，会令家庭成员财运、办事效率都会有所提高。";
                        break;
                    case "客厅":
                        bzfs_js = "客厅在天医位上*吉凶情况：<color=#ff0000>吉利</color>\n吉祥指数：<color=#ff0000>50%</color>\n客厅位于住宅的天医位，是比较合适的。客厅是全家人聚会、休闲、活动的共同空间，又是家中的领导中心的象征，而天医位代表生活安逸、稳定，烦恼少，财运好，身强体健，多有贵人相助。家庭成员受到天医位的作用会往好的方向发展。";
                        break;
                    case "厨房":
                        bzfs_js = "厨房在天医位上*吉凶情况：<color=#ff0000>不吉利</color>\n吉祥指数：<color=#ff0000>-50%</color>\n厨房位于住宅的天医位，是不合适的。厨房是进水和出水的地方，又称水口，但在风水学角度来说其实是属于凶位。而天医位属于凶位，厨房落于天医位时并不能改善厨房的凶位性质，厨房并不适合位于住宅的天医位。";
                        break;
                    case "餐厅":
                        bzfs_js = "餐厅在天医位上*吉凶情况：<color=#ff0000>吉利</color>\n吉祥指数：<color=#ff0000>50%</color>\n餐厅位于住宅的天医位，是比较合适的。天医位代表生活安逸，稳定，烦恼少，财运好，身强体健，多有贵人相助，而家庭成员在天医位上进餐受天医位的正能量影响，家庭成员身强体健，财运稳定。";
                        break;
                    case "卫生间":
                        bzfs_js = "洗手间在天医位上*吉凶情况：<color=#ff0000>不吉利</color>\n吉祥指数：<color=#ff0000>-50%</color>\n洗手间位于住宅的天医位，是不合适的。洗手间是人排泄大小便和洗澡的地方，风水学来说属于凶的性质，而天医位属于吉位，洗手间位于天医位上并不能化解洗手间的凶杀之气，发挥不出天医位的作用。";
                        break;
                    case "卧室":
                        bzfs_js = "卧室在天医位上*吉凶情况：<color=#ff0000>吉利</color>\n吉祥指数：<color=#ff0000>50%</color>\n卧室位于住宅的天医位，是比较合适的。天医位代表生活安逸、稳定、吃得饱、睡的好，烦恼少，身强体健，延年益寿，多有贵人相助，一切顺利。而人生中有三分之一的时间是处在卧室中的，受天医位的正能量影响对家庭稳定和事业都会有积极的影响作用。";
                        break;
                }
                break;
            // 破财 corresponds to 绝命, with the largest magnitude at ±100%. The five ordinary rooms
            // get -100%, kitchen and bathroom get +100%.
            case "破财":

                switch (bj)
                {
                    case "大门":
                        bzfs_js = "大门在绝命位上*吉凶情况：<color=#ff0000>不吉利</color>\n吉祥指数：<color=#ff0000>-100%</color>\n大门位于住宅的绝命位，是不合适的。大门是引气入宅的主要通道，同时也是住宅的财富位，而绝命位是代表破财、容易发生意外灾祸、忧虑、苦恼、烦闷。大门在绝命位上对于财运、健康、家庭稳定都会有破坏作用。";
                        break;
                    case "阳台":
                        bzfs_js = "阳台在绝命位上*吉凶情况：<color=#ff0000>不好不坏</color>\n吉祥指数：<color=#ff0000>0%</color>\n阳台位于住宅的绝命位，属于不好也不坏。阳台是住宅气场流通的地方，单独而言没有太苛刻的追求，坐落于什么方位影响不大，但是需要注意阳台的摆设与其它布局的关系。";
                        break;
                    case "书房":
                        bzfs_js = "书房在绝命位上*吉凶情况：<color=#ff0000>不吉利</color>\n吉祥指数：<color=#ff0000>-100%</color>\n书房位于住宅的绝命位，是不合适的。绝命位是代表破财、容易发生意外灾祸、忧虑、苦恼、烦闷。而书房是住宅中学习办公的地方，家庭成员在绝命位上学习办公会受到绝命位的负面能量影响，学业和事业上的发展动力受阻，难以进步。";
                        break;
                    case "客厅":
                        bzfs_js = "客厅在绝命位上*吉凶情况：<color=#ff0000>不吉利</color>\n吉祥指数：<color=#ff0000>-100%</color>\n客厅位于住宅的绝命位，是不合适的。客厅是全家人聚餐、休闲、活动的共同空间，又是家中领导中心的象征，而绝命位是代表破财、容易发生意外灾祸、忧虑、苦恼、烦闷，对于财运、健康、家庭稳定都会有破坏作用。";
                        break;
                    case "厨房":
                        // One of the only two +100% entries among the inauspicious groups, the
                        // bathroom below being the other. The kitchen and bathroom flip reaches
                        // its extreme here.
                        bzfs_js = "厨房在绝命位上*吉凶情况：<color=#ff0000>吉利</color>\n吉祥指数：<color=#ff0000>100%</color>\n厨房位于住宅的绝命位，是比较合适的。厨房是进水和出水的地方，又称水口，但在风水学角度来说其实是属于凶位。而绝命位属于凶位，厨房落于绝命位时反而会制衡双方的凶性，给家庭带来好的运气。";
                        break;
                    case "餐厅":
                        bzfs_js = "餐厅在绝命位上*吉凶情况：<color=#ff0000>不吉利</color>\n吉祥指数：<color=#ff0000>-100%</color>\n餐厅位于住宅的绝命位，是不合适的。绝命位是代表破财、容易发生意外灾祸、忧虑、苦恼、烦闷。而家庭成员在绝命位上进餐会受绝命位的负面能力影响，对于财运、健康、家庭稳定都会起到破坏作用。";
                        break;
                    case "卫生间":
                        bzfs_js = "洗手间在绝命位上*吉凶情况：<color=#ff0000>吉利</color>\n吉祥指数：<color=#ff0000>100%</color>\n洗手间位于住宅的绝命位，是比较合适的。洗手间是人排泄大小便和洗澡的地方，风水学来说属于凶的性质，而绝命位属于凶位，洗手间位于绝命位上反而会制衡双方的凶性，给家庭成员带来好的运气。";
                        break;
                    case "卧室":
                        bzfs_js = "卧室在绝命位上*吉凶情况：<color=#ff0000>不吉利</color>\n吉祥指数：<color=#ff0000>-100%</color>\n卧室位于住宅的绝命位，是不合适的。绝命位会影响健康、不孕、破财、及容易发生意外灾祸，令卧室主人忧虑、苦恼、烦闷。而人生中有三分之一的时间是处于卧室中的，受绝命位的影响，卧室的主人事业财运都会有坏的影响，容易生病，夫妻更可以出现不育，感情有变。";
                        break;
                }
                break;
            // 桃花 corresponds to 延年 at ±75%. The five ordinary rooms get +75%, kitchen and bathroom
            // get -75%.
            case "桃花":

                switch (bj)
                {
                    case "大门":
                        bzfs_js = "大门在延年位上*吉凶情况：<color=#ff0000>吉利</color>\n吉祥指数：<color=#ff0000>75%</color>\n大门位于住宅的延年位，是比较合适的。大门是引气入宅的主要通道，同时也是住宅的财富位，而延年位是代表随和、安逸、有耐性，家庭和睦，兼有朋友扶助。对于家庭成员的学业、事业都会有很好的促进发展作用。";
                        break;
                    case "阳台":
                        bzfs_js = "阳台在延年位上*吉凶情况：<color=#ff0000>不好不坏</color>\n吉祥指数：<color=#ff0000>0%</color>\n阳台位于住宅的延年位，属于不好也不坏。阳台是住宅气场流通的地方，单独而言没有太苛刻的追求，坐落于什么方位影响不大，但是需要注意阳台的摆设与其它布局的关系。";
                        break;
                    case "书房":
                        bzfs_js = "书房在延年位上*吉凶情况：<color=#ff0000>吉利</color>\n吉祥指数：<color=#ff0000>75%</color>\n书房位于住宅的延年位，是比较合适的。延年位代表随和，安逸，家庭和睦，健康延年益寿，得朋友扶助，对官运，中标，考试，升职都会有促进作用。而书房是住宅中学习办公的地方，家庭成员在延年位上学习办公身体健康，不容易劳累生病，而且还有促进学业、事业、财运的作用，会令家庭成员财运、办事效率都会有所提高。";
                        break;
                    case "客厅":
                        bzfs_js = "客厅在延年位上*吉凶情况：<color=#ff0000>吉利</color>\n吉祥指数：<color=#ff0000>75%</color>\n客厅位于住宅的延年位，是比较合适的。客厅是全家人聚会、休闲、活动的共同空间，又是家中的领导中心的象征，而延年位代表随和，安逸，家庭和睦，健康延年益寿，得朋友扶助，对官运，中标，考试，升职都会有促进作用，家庭成员受到延年位的作用会往好的方向发展。";
                        break;
                    case "厨房":
                        bzfs_js = "厨房在延年位上*吉凶情况：<color=#ff0000>不吉利</color>\n吉祥指数：<color=#ff0000>-75%</color>\n厨房位于住宅的延年位，是不合适的。厨房是进水和出水的地方，又称水口，但在风水学角度来说其实是属于凶位。而延年位属于吉位，厨房落于延年位时并不能改善厨房的凶位性质，厨房并不适合位于住宅的延年位。";
                        break;
                    case "餐厅":
                        // The heading here reads 餐厅在延年上 without 位. Anything that parses the
                        // heading text instead of using the keys should allow for that.
                        bzfs_js = "餐厅在延年上*吉凶情况：<color=#ff0000>吉利</color>\n吉祥指数：<color=#ff0000>75%</color>\n餐厅位于住宅的延年位，是比较合适的。延年位代表随和、安逸，家庭和睦，健康延年益寿，得朋友扶助。而家庭成员在延年位上进餐会受伏位的正能量影响，对家庭会延年益寿，安逸和谐。";
                        break;
                    case "卫生间":
                        bzfs_js = "洗手间在延年位上*吉凶情况：<color=#ff0000>不吉利</color>\n吉祥指数：<color=#ff0000>-75%</color>\n洗手间位于住宅的延年位，是不合适的。洗手间是人排泄大小便和洗澡的地方，风水学来说属于凶的性质，而延年位属于吉位，洗手间位于延年位上并不能化解洗手间的凶煞之气，发挥不出延年位的作用。";
                        break;
                    case "卧室":
                        bzfs_js = "卧室在延年位上*吉凶情况：<color=#ff0000>吉利</color>\n吉祥指数：<color=#ff0000>75%</color>\n卧室位于住宅的延年位，是比较合适的。延年位代表随和，安逸，家庭和睦，健康延年益寿，得朋友扶助，对官运，中标，考试，升职都会有促进作用。而人生中有三分之一的时间是处在卧室中的，受延年的正能量影响对家庭稳定和事业都会有好的影响作用。";
                        break;
                }
                break;
            // 文昌 corresponds to 生气 at ±100%. The five ordinary rooms get +100%, kitchen and
            // bathroom get -100%. Together with 绝命 this sets the extremes, so every index returned
            // lies between -100% and 100%.
            case "文昌":

                switch (bj)
                {
                    case "大门":
                        bzfs_js = "大门在生气位上*吉凶情况：<color=#ff0000>吉利</color>\n吉祥指数：<color=#ff0000>100%</color>\n大门位于住宅的生气位，是比较合适的。大门是引气入宅的主要通道，同时也是住宅的财富位，而生气位是第一吉位，对于财运、事业、桃花都会有非常大的促进作用，同时生气位也有积极、生生不息的影响，令家人好运不断。";
                        break;
                    case "阳台":
                        bzfs_js = "阳台在生气位上*吉凶情况：<color=#ff0000>不好不坏</color>\n吉祥指数：<color=#ff0000>0%</color>\n阳台位于住宅的生气位，属于不好也不坏。阳台是住宅气场流通的地方，单独而言没有太苛刻的追求，坐落于什么方位影响不大，但是需要注意阳台的摆设与其它布局的关系。";
                        break;
                    case "书房":
                        bzfs_js = "书房在生气位上*吉凶情况：<color=#ff0000>吉利</color>\n吉祥指数：<color=#ff0000>100%</color>\n书房位于住宅的生气位，是比较合适的。生气位是精力旺盛、生气蓬勃，有冲劲魄力，前途光明的象征，是最有利的方向，能提高工作效率。对于需要静心读书、处理工作的人来说是很好的，而且还有促进事业财运的作用，会令家庭成员财运、办事效率都会有所提高。";
                        break;
                    case "客厅":
                        bzfs_js = "客厅在生气位上*吉凶情况：<color=#ff0000>吉利</color>\n吉祥指数：<color=#ff0000>100%</color>\n客厅位于住宅的生气位，是比较合适的。客厅是全家人聚会、休闲、活动的共同空间，又是家中的领导中心的象征，而生气位是第一吉位，对于财运、事业、桃花都会有非常大的促进作用，同时生气位也有积极、生生不息的影响。家庭成员受到生气位的作用会往好的方向发展。";
                        break;
                    case "厨房":
                        bzfs_js = "厨房在生气位上*吉凶情况：<color=#ff0000>不吉利</color>\n吉祥指数：<color=#ff0000>-100%</color>\n厨房位于住宅的生气位，是不合适的。厨房是进水和出水的地方，又称水口，但在风水学角度来说其实是属于凶位。而生气位属于凶位，厨房落于生气位时并不能改善厨房的凶位性质，厨房并不适合位于住宅的生气位。";
                        break;
                    case "餐厅":
                        bzfs_js = "餐厅在生气位上*吉凶情况：<color=#ff0000>吉利</color>\n吉祥指数：<color=#ff0000>100%</color>\n餐厅位于住宅的生气位，是比较合适的。生气位代表健康、快乐、长寿，也有旺丁旺财的作用。而家庭成员在生气位上进餐会受生气位的正能量影响，对家庭和事业运都会有好的促进作用。";
                        break;
                    case "卫生间":
                        // As in every auspicious group, the bathroom takes the negative sign, here
                        // the lowest value of -100%.
                        bzfs_js = "洗手间在生气位上*吉凶情况：<color=#ff0000>不吉利</color>\n吉祥指数：<color=#ff0000>-100%</color>\n洗手间位于住宅的生气位，是不合适的。洗手间是人排泄大小便和洗澡的地方，风水学来说属于凶的性质，而生气位是第一吉位，洗手间位于生气位上并不能化解洗手间的凶煞之气，发挥不出延年位的作用。";
                        break;
                    case "卧室":
                        bzfs_js = "卧室在生气位上*吉凶情况：<color=#ff0000>吉利</color>\n吉祥指数：<color=#ff0000>100%</color>\n卧室位于住宅的生气位，是比较合适的。而生气位是第一吉位，对于财运、事业、桃花都会有非常大的促进作用，同时生气位也有积极、生生不息的影响。而人生中有三分之一的时间是处在卧室中的，受生气位的正能量影响对家庭稳定和事业都会有积极的影响作用。";
                        break;
                }
                break;
        }
        // Every matched case assigns exactly once and breaks. The value returned is therefore
        // either one literal or the initial empty string. The two keys are never combined into
        // text, and no partial or fallback match is tried.
        return bzfs_js;
    }
}
