/// <summary>
/// The build list: each name is a scene name and each value its build index.
/// </summary>
public enum BuildScene
{
    Boot = 0,
    Intro = 1,
    StartUI = 2,
    LoadingScene = 3,
    Track0_Normal = 4,
    Track0_Hard = 5,
    Track1_Normal = 6,
    Track1_Hard = 7,
    Track2_Normal = 8,
    Track2_Hard = 9,
    Track3_Normal = 10,
    Track3_Hard = 11,
    Track4_Normal = 12,
    Track4_Hard = 13,
    Track5_Normal = 14,
    Track5_Hard = 15,
    Track6_Normal = 16,
    Track6_Hard = 17,
    Track7_Normal = 18,
    Track7_Hard = 19,
    Track8_Normal = 20,
    Track8_Hard = 21,
    Track9_Normal = 22,
    Track9_Hard = 23,
    Track10_Normal = 24,
    Track10_Hard = 25
}
