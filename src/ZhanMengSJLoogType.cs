public enum ZhanMengSJLoogType
{
    ZhanMengSJLoogType_Created = 1,
    ZhanMengSJLoogType_LiKai = 2,
    ZhanMengSJLoogType_Add = 3,
    ZhanMengSJLoogType_CX = 4,
    ZhanMengSJLoogType_Chenweifumengzhu = 5,
    ZhanMengSJLoogType_Chenweimengzhu = 6,
    ZhanMengSJLoogType_Feedingzhanqi = 7,
    ZhanMengSJLoogType_Mengzhubatujitiaozhan = 8,
    ZhanMengSJLoogType_BatiChuZhanMeng = 9,
    ZhanMengSJLoogType_TishengZhanMengZhi = 10,
}
