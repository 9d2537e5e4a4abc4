using System;
using Lanvania.Mercury;

/// <summary>
/// The student's rewards and progress: booster bits to spend, XP and level, and the reward
/// scenes' flags.
/// </summary>
public interface IStudentData
{
    event EventHandler<SuccessArgs> OnDownloadComplete;
    event Action OnBoosterBitsChanged;
    int BoosterBits { get; }
    int XP { get; }
    int Level { get; }
    bool StudentGainedLevel { get; }
    int BananasLoaded { get; set; }
    bool JungleHabitatTutorialFinished { get; set; }
    void RemoveBoosterBits(int amount);
    void RefundOldBoosterBits(int amount);
    void OverwriteBoosterBitsAndXP(int boosterBits, int xp);
    void SaveChanges();
    void Clear();
    void Debug();
}
