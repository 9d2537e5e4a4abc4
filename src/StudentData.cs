using System;
using System.Collections.Generic;
using System.Linq;
using Lanvania.Interface.Enum;
using Lanvania.Interface.Framework;
using Lanvania.Mercury;

/// <summary>
/// The student's rewards, read from the student data store when built. XP counts every booster
/// bit earned; the bits left to spend are XP less those spent plus those refunded. Bits spent or
/// refunded are saved at once; other changes are kept until SaveChanges.
/// </summary>
public class StudentData : IStudentData
{
    private static readonly StudentDataKey[] Keys =
    {
        StudentDataKey.XP, StudentDataKey.Level, StudentDataKey.PreviousLevel, StudentDataKey.BoosterBitsSpent,
        StudentDataKey.BoosterBitsRefunded, StudentDataKey.BananasLoaded, StudentDataKey.JungleHabitatTutorialFinished
    };

    private readonly IStudentDataProvider _studentDataProvider;
    private readonly ILogger _logger;
    private readonly Dictionary<StudentDataKey, int> _values = new Dictionary<StudentDataKey, int>();
    private readonly HashSet<string> _pending = new HashSet<string>(Keys.Select(k => k.ToString()));
    private bool _isDownloaded;
    private bool _success = true;
    private event EventHandler<SuccessArgs> _downloadComplete;

    public StudentData(IStudentDataProvider studentDataProvider, ILogger logger)
    {
        _studentDataProvider = studentDataProvider;
        _logger = logger;
        foreach (var key in Keys)
        {
            _values[key] = 0;
        }
        _studentDataProvider.OnGetValueCompleted += DataReceived;
        foreach (var key in Keys)
        {
            _studentDataProvider.GetValueAsync(key.ToString());
        }
    }

    /// <summary>
    /// Raised once every value has been read; a subscriber added later is called at once.
    /// </summary>
    public event EventHandler<SuccessArgs> OnDownloadComplete
    {
        add
        {
            if (value != null && _isDownloaded)
            {
                value(this, new SuccessArgs(_success));
            }
            _downloadComplete += value;
        }
        remove { _downloadComplete -= value; }
    }

    public event Action OnBoosterBitsChanged;

    public int XP { get { return _values[StudentDataKey.XP]; } }
    public int Level { get { return _values[StudentDataKey.Level]; } }

    public int BoosterBits
    {
        get { return XP - _values[StudentDataKey.BoosterBitsSpent] + _values[StudentDataKey.BoosterBitsRefunded]; }
    }

    /// <summary>
    /// True while the level is above the one the student had when the data was last saved.
    /// </summary>
    public bool StudentGainedLevel
    {
        get { return Level > _values[StudentDataKey.PreviousLevel]; }
    }

    public int BananasLoaded
    {
        get { return _values[StudentDataKey.BananasLoaded]; }
        set { _values[StudentDataKey.BananasLoaded] = value; }
    }

    public bool JungleHabitatTutorialFinished
    {
        get { return _values[StudentDataKey.JungleHabitatTutorialFinished] != 0; }
        set { _values[StudentDataKey.JungleHabitatTutorialFinished] = value ? 1 : 0; }
    }

    private void DataReceived(object sender, StudentDataProviderEventArgs e)
    {
        if (!_pending.Remove(e.Key))
        {
            return;
        }
        StudentDataKey key;
        if (e.Success && System.Enum.TryParse(e.Key, out key))
        {
            _values[key] = e.GetValue<int>();
        }
        _success &= e.Success;
        if (_pending.Count == 0)
        {
            _studentDataProvider.OnGetValueCompleted -= DataReceived;
            _isDownloaded = true;
            if (_downloadComplete != null)
            {
                _downloadComplete(this, new SuccessArgs(_success));
            }
            BoosterBitsChanged();
        }
    }

    private void BoosterBitsChanged()
    {
        if (OnBoosterBitsChanged != null)
        {
            OnBoosterBitsChanged();
        }
    }

    public void RemoveBoosterBits(int amount)
    {
        _values[StudentDataKey.BoosterBitsSpent] += amount;
        SaveChanges();
        BoosterBitsChanged();
    }

    public void RefundOldBoosterBits(int amount)
    {
        _values[StudentDataKey.BoosterBitsRefunded] += amount;
        SaveChanges();
        BoosterBitsChanged();
    }

    /// <summary>
    /// Sets XP, and the bits spent so that the bits left come to boosterBits.
    /// </summary>
    public void OverwriteBoosterBitsAndXP(int boosterBits, int xp)
    {
        _values[StudentDataKey.XP] = xp;
        _values[StudentDataKey.BoosterBitsSpent] = xp - boosterBits + _values[StudentDataKey.BoosterBitsRefunded];
        BoosterBitsChanged();
    }

    /// <summary>
    /// Writes every value; the level saved as the previous one is the level at this point.
    /// </summary>
    public void SaveChanges()
    {
        _values[StudentDataKey.PreviousLevel] = Level;
        foreach (var key in Keys)
        {
            _studentDataProvider.SetValueAsync(key.ToString(), _values[key]);
        }
    }

    /// <summary>
    /// Sets every value back to nothing and saves that.
    /// </summary>
    public void Clear()
    {
        foreach (var key in Keys)
        {
            _values[key] = 0;
        }
        SaveChanges();
        BoosterBitsChanged();
    }

    public void Debug()
    {
        _logger.Debug("Student data: " + string.Join(", ", Keys.Select(k => k + "=" + _values[k]).ToArray()) + ", BoosterBits=" + BoosterBits);
    }
}
