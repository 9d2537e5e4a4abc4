/*
 * Admin panel that shows and edits the student's booster bits and XP. After injection it finds the
 * two input fields by path. Start subscribes to student data events and to the password menu,
 * which activates the panel when the password is correct. The fields refresh after a successful
 * download or a booster bit change, and SaveStudentData writes both numbers back.
 */
using UnityEngine;
using Zenject;
using Lanvania.Common.Extensions;
using UnityEngine.UI;

namespace Lanvania.Mercury
{
	public class uAdminMenu : MonoBehaviour, IAdminMenu
	{
		private InputField _boosterBitsField;
		private InputField _xpField;

		private uUITreeNode _treeNode;

		[Inject] private IStudentData _studentData;
		[Inject] private IRewardGameTimer _rewardGameTimer;
		[Inject] private IAdminPasswordMenu _adminPasswordMenu;

		[PostInject]
		public void ManualInjection()
		{
			// These paths are fixed, so renaming the Fields/FieldGrid children breaks the lookup.
			_boosterBitsField = transform.Find("Fields/FieldGrid/BoosterBitField").GetComponent<InputField>();
			_xpField = transform.Find("Fields/FieldGrid/XPField").GetComponent<InputField>();
		}

		public void Start()
		{
			_treeNode = GetComponent<uUITreeNode>();

			_studentData.OnDownloadComplete += StudentDataDownloadComplete;
			_studentData.OnBoosterBitsChanged += BoosterBitsChanged;

			_adminPasswordMenu.AdminPasswordCorrect += AdminPasswordCorrect;

		}

		public void AdminPasswordCorrect()
		{
			_treeNode.Activate();
		}

		private void StudentDataDownloadComplete(object sender, SuccessArgs e)
		{
			// A failed download leaves the fields showing their previous text.
			if(e.Success)
			{
				_boosterBitsField.text = _studentData.BoosterBits.ToString();
				_xpField.text = _studentData.XP.ToString();
			}
		}

		private void BoosterBitsChanged()
		{
			_boosterBitsField.text = _studentData.BoosterBits.ToString();
			_xpField.text = _studentData.XP.ToString();
		}

		public void SaveStudentData()
		{
			int boosterBits = 0, xp = 0;

			// Both fields must parse as int before anything is written. "12" and "abc" saves
			// nothing, while "12" and "300" overwrites both values and then saves.
			if(int.TryParse(_boosterBitsField.text, out boosterBits) &&
			   int.TryParse(_xpField.text, out xp))
			{
				_studentData.OverwriteBoosterBitsAndXP(boosterBits, xp);
				_studentData.SaveChanges();
			}
		}

		public virtual void DebugStudentData()
		{
			_studentData.Debug();
		}

		public virtual void ResetStudentData()
		{
			_studentData.Clear();
		}

		public void DisableTimer()
		{
			// Here disabling the timer means pausing it.
			_rewardGameTimer.Pause();
		}
	}
}
