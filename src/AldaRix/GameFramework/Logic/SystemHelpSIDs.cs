// 系统帮助

namespace AldaRix.GameFramework.Logic
{
    // 系统帮助朕书
    public static class SystemHelpSIDs
    {
        /// <summary>
        /// Sentinel for no help entry. It is -1 and every other constant here is positive, so it
        /// cannot be mistaken for a real entry.
        /// </summary>
        public const int None = -1;
        // 系统提示
        public const int ID14 = 14;             // 系统帮助界面14
        /// <summary>
        /// From ID14 through ID56 each value equals the number in its name. For example, ID15 is
        /// 15, and the run climbs by one with no gaps.
        /// </summary>
        public const int ID15 = 15;             // 系统帮助界面15
        /// <summary>
        /// No two constants in this class share a value, even across the 1064-1078 and 1000-1017
        /// blocks, so each number maps back to exactly one name.
        /// </summary>
        public const int ID16 = 16;             // 系统帮助界面16
        public const int ID17 = 17;             // 系统帮助界面17
        public const int ID18 = 18;             // 系统帮助界面18
        public const int ID19 = 19;             // 系统帮助界面19
        public const int ID20 = 20;             // 系统帮助界面20
        public const int ID21 = 21;             // 系统帮助界面21
        public const int ID22 = 22;             // 系统帮助界面22
        public const int ID23 = 23;             // 系统帮助界面23
        public const int ID24 = 24;             // 系统帮助界面24
        public const int ID25 = 25;             // 系统帮助界面25
        public const int ID26 = 26;             // 系统帮助界面26
        public const int ID27 = 27;             // 系统帮助界面27
        public const int ID28 = 28;             // 系统帮助界面28
        public const int ID29 = 29;             // 系统帮助界面29
        public const int ID30 = 30;             // 系统帮助界面30
        public const int ID31 = 31;             // 系统帮助界面31
        public const int ID32 = 32;             // 系统帮助界面32
        public const int ID33 = 33;             // 系统帮助界面33
        public const int ID34 = 34;             // 系统帮助界面34
        public const int ID35 = 35;             // 系统帮助界面35
        public const int ID36 = 36;             // 系统帮助界面36
        public const int ID37 = 37;             // 系统帮助界面37
        public const int ID38 = 38;             // 系统帮助界面38
        public const int ID39 = 39;             // 系统帮助界面39
        public const int ID40 = 40;             // 系统帮助界面40
        public const int ID41 = 41;             // 系统帮助界面41
        public const int ID42 = 42;             // 系统帮助界面42
        public const int ID43 = 43;             // 系统帮助界面43
        public const int ID44 = 44;             // 系统帮助界面44
        public const int ID45 = 45;             // 系统帮助界面45
        public const int ID46 = 46;             // 系统帮助界面46
        public const int ID47 = 47;             // 系统帮助界面47
        public const int ID48 = 48;             // 系统帮助界面48
        public const int ID49 = 49;             // 系统帮助界面49
        public const int ID50 = 50;             // 系统帮助界面50
        public const int ID51 = 51;             // 系统帮助界面51
        public const int ID52 = 52;             // 系统帮助界面52
        public const int ID53 = 53;             // 系统帮助界面53
        public const int ID54 = 54;             // 系统帮助界面54
        public const int ID55 = 55;             // 系统帮助界面55
        public const int ID56 = 56;             // 系统帮助界面56
        /// <summary>
        /// ID60 and ID62 break the consecutive run after ID56. No constant in this class has the
        /// value 57, 58, 59 or 61, so a new entry there would not clash.
        /// </summary>
        public const int ID60 = 60;
        public const int ID62 = 62;
        /// <summary>
        /// From here to ID78 the value is the name's number plus 1000. For example, ID64 is 1064,
        /// so code that passes the bare number 64 will not match this entry.
        /// </summary>
        public const int ID64 = 1064;           // 系统帮助界面64
        public const int ID65 = 1065;           // 系统帮助界面65
        public const int ID66 = 1066;           // 系统帮助界面66
        public const int ID67 = 1067;           // 系统帮助界面67
        public const int ID68 = 1068;           // 系统帮助界面68
        /// <summary>
        /// ID69 to ID72 hold 1069 to 1072. By value that puts them above ID1017 and below ID2000,
        /// even though they are declared among the small numbers.
        /// </summary>
        public const int ID69 = 1069;           // 系统帮助界面69 新人赠礼
        public const int ID70 = 1070;           // 系统帮助界面70 新人赠礼
        public const int ID71 = 1071;           // 系统帮助界面71 新人赠礼
        public const int ID72 = 1072;           // 系统帮助界面72 新人赠礼
        public const int ID73 = 1073;           // 系统帮助界面73 升级寄语
        /// <summary>
        /// ID74 to ID78 (1074 to 1078) end the offset block. The next declaration returns to a
        /// value equal to its name.
        /// </summary>
        public const int ID74 = 1074;           // 系统帮助界面74 元宝
        public const int ID75 = 1075;           // 系统帮助界面75 元宝
        public const int ID76 = 1076;           // 系统帮助界面76 元宝
        public const int ID77 = 1077;           // 系统帮助界面77 元宝
        public const int ID78 = 1078;           // 系统帮助界面78 元宝
        /// <summary>
        /// From ID100 onward every value again equals the number in its name, all the way to the
        /// last constant.
        /// </summary>
        public const int ID100 = 100;           // Hud失败恢复提示
        public const int ID101 = 101;           // Hud失败恢复提示
        public const int ID102 = 102;           // Hud失败恢复提示
        public const int ID103 = 103;           // Hud失败恢复提示
        public const int ID104 = 104;           // Mud悬杂技能提示
        public const int ID105 = 105;           // Mud消耗技能自动装备
        public const int ID106 = 106;           // Mud自动战斗结束提示
        public const int ID107 = 107;           // Mud自动战斗被打断失败提示
        public const int ID108 = 108;           // Mud自动战斗结束提示
        /// <summary>
        /// ID104 to ID109 interrupt the repeated help-screen notes, and ID110 resumes them. The
        /// values stay consecutive throughout.
        /// </summary>
        public const int ID109 = 109;           // xml配置装备使用次数字段错误
        public const int ID110 = 110;           // 系统帮助界面110
        public const int ID111 = 111;           // 系统帮助界面111
        public const int ID112 = 112;           // 系统帮助界面112
        public const int ID113 = 113;           // 系统帮助界面113
        public const int ID114 = 114;           // 系统帮助界面114
        public const int ID115 = 115;           // 系统帮助界面115
        public const int ID116 = 116;           // 系统帮助界面116
        public const int ID117 = 117;           // 系统帮助界面117
        public const int ID118 = 118;           // 系统帮助界面118
        public const int ID119 = 119;           // 系统帮助界面119
        public const int ID120 = 120;           // 系统帮助界面120
        public const int ID121 = 121;           // 系统帮助界面121
        public const int ID122 = 122;           // 系统帮助界面122
        public const int ID123 = 123;           // 系统帮助界面123
        public const int ID124 = 124;           // 系统帮助界面124
        public const int ID125 = 125;           // 系统帮助界面125
        public const int ID126 = 126;           // 系统帮助界面126
        public const int ID127 = 127;           // 系统帮助界面127
        public const int ID128 = 128;           // 系统帮助界面128
        public const int ID129 = 129;           // 系统帮助界面129
        /// <summary>
        /// Values 130 to 137 are contiguous, so a range check such as id &gt;= ID130 &amp;&amp; id
        /// &lt;= ID137 covers all eight entries.
        /// </summary>
        public const int ID130 = 130;           // info.xml定时4换行提示
        public const int ID131 = 131;           // info.xml系统开启4换行提示
        public const int ID132 = 132;           // info.xml定时1换行提示
        public const int ID133 = 133;           // info.xml定时2换行提示
        public const int ID134 = 134;           // info.xml定时3换行提示
        public const int ID135 = 135;           // info.xml系统开启1换行提示
        public const int ID136 = 136;           // info.xml系统开启2换行提示
        public const int ID137 = 137;           // info.xml系统开启3换行提示
        public const int ID138 = 138;           // 系统帮助界面138
        public const int ID139 = 139;           // 系统帮助界面139
        public const int ID140 = 140;           // 系统帮助界面140
        public const int ID141 = 141;           // 系统帮助界面141
        public const int ID142 = 142;           // 摆摊失败的提示信息
        public const int ID143 = 143;           // 系统帮助界面143
        /// <summary>
        /// The sequence goes from ID143 straight to ID145. No constant in this class has the value
        /// 144.
        /// </summary>
        public const int ID145 = 145;           // 系统帮助界面145
        public const int ID146 = 146;           // 系统帮助界面146
        public const int ID147 = 147;           // 系统帮助界面147
        public const int ID148 = 148;           // 系统帮助界面148
        public const int ID149 = 149;           // 系统帮助界面149
        /// <summary>
        /// From ID150 on, entries cluster by tens: 150, 160-162, 170-171, 180-184 and so on through
        /// 270-271. Each cluster starts at a multiple of ten.
        /// </summary>
        public const int ID150 = 150;
        public const int ID160 = 160;
        public const int ID161 = 161;           //  战斗界面确认提示
        public const int ID162 = 162;
        public const int ID170 = 170;           //  修炼界面确认提示
        public const int ID171 = 171;           //  歌曲不存在的提示
        public const int ID180 = 180;           // 领取经验图标气泡文字提示.	
        public const int ID181 = 181;           // 领取经验图标气泡文字提示
        public const int ID182 = 182;           // 领取经验图标气泡文字提示	
        public const int ID183 = 183;           // 领取经验图标气泡文字提示
        public const int ID184 = 184;           // 领取经验图标气泡文字提示
        public const int ID190 = 190;           // 九九重阳节活动客户端headbanner图标气泡提示
        public const int ID191 = 191;           // 经验图标气泡文字提示
        public const int ID192 = 192;           // 经验图标气泡文字提示
        /// <summary>
        /// ID200 to ID206 form the longest of the tens clusters, with seven consecutive values.
        /// </summary>
        public const int ID200 = 200;           // 立即抽奖确认提示
        public const int ID201 = 201;           // 领取抽奖奖励确认提示
        public const int ID202 = 202;           // 抽奖是否需要二次确认
        public const int ID203 = 203;           // 抽奖背包已满
        public const int ID204 = 204;           // 领取进阶奖确认提示
        public const int ID205 = 205;           // 前往祭祀
        public const int ID206 = 206;           // 神器祭祀图标气泡文字提示
        public const int ID210 = 210;           // 恭喜您获得天赐抽奖机会
        public const int ID211 = 211;           // 杨公宝库-天赐活动结束提示
        public const int ID220 = 220;           // 杨公宝库-您的元宝不足，无法领取天赐抽奖机会
        public const int ID230 = 230;
        public const int ID240 = 240;           // 经脉图标提示
        public const int ID241 = 241;           // 经脉图标提示
        public const int ID242 = 242;           // 经脉图标提示
        /// <summary>
        /// ID240 to ID242 and ID250 to ID253 carry the same note but lie in separate clusters.
        /// ID270 and ID271 repeat it again, so a check covering all of them needs three ranges.
        /// </summary>
        public const int ID250 = 250;           // 经脉图标提示
        public const int ID251 = 251;           // 经脉图标提示
        public const int ID252 = 252;           // 经脉图标提示
        public const int ID253 = 253;           // 经脉图标提示
        public const int ID260 = 260;           // 领取首充礼包图标提示
        public const int ID261 = 261;           // 领取首充礼包图标提示
        public const int ID270 = 270;           // 经脉图标提示
        public const int ID271 = 271;           // 经脉图标提示
        /// <summary>
        /// From ID1000 the values again equal the names. By value this block sits directly below
        /// the offset block above: no constant lies between ID1017 (1017) and ID64 (1064).
        /// </summary>
        public const int ID1000 = 1000;
        /// <summary>
        /// After 1000 the numbering skips 1001 and 1003 to 1006, then runs from 1007 to 1017
        /// without gaps.
        /// </summary>
        public const int ID1002 = 1002;
        public const int ID1007 = 1007;
        public const int ID1008 = 1008;
        public const int ID1009 = 1009;
        public const int ID1010 = 1010;
        public const int ID1011 = 1011;
        public const int ID1012 = 1012;
        public const int ID1013 = 1013;
        public const int ID1014 = 1014;
        public const int ID1015 = 1015;
        public const int ID1016 = 1016;
        public const int ID1017 = 1017;
        /// <summary>
        /// ID2000, ID3000, ID10000 and ID11000 each stand alone at widely spaced values, and no
        /// other constant here lies between them.
        /// </summary>
        public const int ID2000 = 2000;         // 购物
        public const int ID3000 = 3000;         // 氏族福利
        public const int ID10000 = 10000;       // 远古boss
        /// <summary>
        /// ID11000 is the largest value in the class. Because every member is const, callers
        /// compile these numbers into their own code, so changing one requires rebuilding those
        /// callers before they see the new value.
        /// </summary>
        public const int ID11000 = 11000;
    }
}
