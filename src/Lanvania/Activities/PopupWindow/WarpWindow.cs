/*
 * Builds a popup for jumping to an activity and dataset, with every control sized from the screen
 * dimensions. The constructor lays out a list of activity buttons, an initially empty dataset
 * list, text fields for activity, dataset, key and value, a first-time toggle, an optional
 * auto-skip checkbox and a warp button. The owner subscribes to the public events and then calls
 * WireUpEvents, which copies only the handlers present at that moment onto the controls.
 * SetUpDataSetScrollView rebuilds the dataset list and attaches DatasetButtonPressed itself, and
 * Reset empties that list and blanks the activity and dataset fields.
 */
using System;
using System.Collections.Generic;
using Lanvania.Common;
using Lanvania.Interface.Primitives;
using Lanvania.Interface.Events;
using Lanvania.Interface.Manager;
using Uniject;
using System.Linq;

namespace Lanvania.Activities.PopupWindow
{
	//Adds the visual components used to the WarpWindow and sets up the component events
	public class WarpWindow : Window
	{
		public event EventHandler<PopupWindowButtonClickEventArgs> ActivityButtonPressed;
		public event EventHandler<PopupWindowButtonClickEventArgs> DatasetButtonPressed;
		public event EventHandler<PopupWindowButtonClickEventArgs> WarpButtonPressed;

		public event EventHandler<PopupWindowButtonInputEventArgs> DatasetFieldChanged;
		public event EventHandler<PopupWindowButtonInputEventArgs> ActivityFieldChanged;

		//GUI components GUI controls
		public ScrollView ActivityScrollView;
		public ScrollView DatasetScrollView;
		public TextField ActivitySpecificKeyField { get; set; }
		public TextField ActivitySpecificValueField { get; set; }
		public TextField TimesThroughField { get; set; }
		public Label FirstTimeLabel;
		public Button FirstTimeButton;
		public Button WarpButton;
		public Label ActivityToWarpToLabel;
		public TextField ActivityToWarpToField;
		public Label DatasetToWarpToLabel;
		public TextField DatasetToWarpToField;
		public Label ActivitySpecificKeyLabel;
		public Label ActivitySpecificValueLabel;
		public CheckBox AutomationInterruptMediaModeCheckBox { get; set; }
		public Label AutomationInterruptMediaLabel;

		/// <summary>
		/// Row height shared by both button lists; the constructor overwrites the default of 20
		/// with screenHeight / 30.
		/// </summary>
		readonly int _buttonHeight = 20;

		private string _activityToWarpTo = string.Empty;
		/// <summary>
		/// The setter writes both the backing value and the field text, while the getter returns
		/// only the backing value and never reads the field.
		/// </summary>
		public string ActivityToWarpTo
		{
			get
			{
				return _activityToWarpTo;
			}
			set
			{
				_activityToWarpTo = value;
				ActivityToWarpToField.Text = value;
			}
		}

		/// <summary>
		/// -1 marks that no dataset is chosen.
		/// </summary>
		private int _datasetToWarpTo = -1;
		public int DataSetToWarpTo
		{
			get
			{
				return _datasetToWarpTo;
			}
			set
			{
				_datasetToWarpTo = value;
				// The -1 sentinel shows as an empty field; any other value shows as its digits, so
				// 12 becomes "12".
				if(value != -1)
				{
					DatasetToWarpToField.Text = string.Empty + value;
				}
				else
				{
					DatasetToWarpToField.Text = string.Empty;
				}
			}
		}

		//Sets up the GUI components of the window.
		public WarpWindow (List<string> activities, Rect screenRect, float screenWidth, float screenHeight, bool allowAutoSkip) 
		{
			Content = new GuiContent() { Text = "Warp To Activity (WARNING: YOU MUST CHOOSE A VALID DATASET)" };
			// Offset one eighth of the screen from screenRect's corner, three quarters wide and
			// 80% tall; an 800x600 screen gives x=100, y=75, width 600, height 480.
			Rect = new Rect(screenWidth / 8f + screenRect.Left, (screenHeight / 8.0) + screenRect.Top, screenWidth * 3.0 / 4, screenHeight / 1.25);

			// The cast binds before the division, so this is integer division on the truncated
			// size; 800x600 gives buttonHeight 20, buttonWidth 25, border 10, areaHeight 40.
			var buttonHeight = (int)screenHeight / 30;
			var buttonWidth = (int)screenWidth / 32;
			var border = (int)screenWidth / 80;
			var areaHeight = (int)screenHeight / 15;

			_buttonHeight = buttonHeight;

			// Square close button of side buttonWidth, inset from the window's top-right corner by
			// border.
			CloseButton.Rect = new Rect (Rect.Width - buttonWidth - border, 0, buttonWidth, buttonWidth);
			CloseButton.Content.Text = "X";

			ActivityScrollView = new ScrollView() { 
				Name = "ActivityScrollView",
				Rect = new Rect(border, areaHeight, Rect.Width / 2, Rect.Height * 0.88)
			};
			// Content height holds one row per activity, and this must be set before
			// SetUpActivityButtons, which reads its width for each button.
			ActivityScrollView. ChildrenContainerViewRect = new Rect(0, 0, ActivityScrollView.Rect.Width - areaHeight, activities.Count * buttonHeight);

			SetUpActivityButtons(activities);
						
			Children.Add(ActivityScrollView);

			DatasetScrollView = new ScrollView()
			{
				Name = "DataSetScrollView",
				Rect = new Rect(ActivityScrollView.Rect.XMax + border, areaHeight, Rect.Width / 5.5, Rect.Height * 0.88)
			};
			// Content height stays 0 until SetUpDataSetScrollView sets it from the dataset count.
			DatasetScrollView.ChildrenContainerViewRect = new Rect(0, 0, DatasetScrollView.Rect.Width - areaHeight, 0);

			Children.Add(DatasetScrollView);

			// The right-hand column starts one border past the dataset list; each label below sits
			// half an areaHeight above its field.
			ActivityToWarpToField = new TextField()
			{
				Text = string.Empty,
				Rect = new Rect(DatasetScrollView.Rect.XMax + border, areaHeight, Rect.Width / 4f, Rect.Height / 10),
				Enabled = true
			};

			Children.Add(ActivityToWarpToField);

			ActivityToWarpToLabel = new Label()
			{
				Content = new GuiContent(){ Text = "Activity" },
				Rect = new Rect(ActivityToWarpToField.Rect.X, ActivityToWarpToField.Rect.Y - (areaHeight / 2.0), Rect.Width / 8f, areaHeight)
			};

			Children.Add(ActivityToWarpToLabel);

			DatasetToWarpToField = new TextField()
			{
				Text = string.Empty,
				Rect = new Rect(DatasetScrollView.Rect.XMax + border, ActivityToWarpToField.Rect.YMax + areaHeight, Rect.Width / 4f, Rect.Height/10),
				Enabled = true
			};

			Children.Add(DatasetToWarpToField);

			DatasetToWarpToLabel = new Label()
			{
				Content = new GuiContent() { Text = "Dataset" },
				Rect = new Rect(DatasetToWarpToField.Rect.X, DatasetToWarpToField.Rect.Y - (areaHeight / 2.0), Rect.Width / 8f, areaHeight)
			};

			Children.Add(DatasetToWarpToLabel);

			ActivitySpecificKeyField = new TextField()
			{
				Text = string.Empty, 
				Rect = new Rect(DatasetScrollView.Rect.XMax + border, DatasetToWarpToField.Rect.YMax + areaHeight, Rect.Width / 8f, Rect.Height / 10),
				Enabled = true
			};

			Children.Add(ActivitySpecificKeyField);

			ActivitySpecificKeyLabel = new Label()
			{
				Content = new GuiContent() { Text = "Key" },
				Rect = new Rect(ActivitySpecificKeyField.Rect.X, ActivitySpecificKeyField.Rect.Y - (areaHeight / 2.0), Rect.Width / 8f, areaHeight)
			};

			Children.Add(ActivitySpecificKeyLabel);

			ActivitySpecificValueField = new TextField()
			{
				Text = string.Empty, 
				Rect = new Rect(ActivitySpecificKeyField.Rect.XMax + border, DatasetToWarpToField.Rect.YMax + areaHeight, Rect.Width / 8f, Rect.Height / 10),
				Enabled = true
			};

			Children.Add(ActivitySpecificValueField);

			ActivitySpecificValueLabel = new Label()
			{
				Content = new GuiContent() { Text = "Value" },
				Rect = new Rect(ActivitySpecificValueField.Rect.X, ActivitySpecificValueField.Rect.Y - (areaHeight / 2.0), Rect.Width / 8f, areaHeight)
			};

			Children.Add(ActivitySpecificValueLabel);

			// Row below the key field that positions only the first-time label and the auto-skip
			// checkbox; FirstTimeButton itself sits at 65% of the window height.
			var movableArea = new Rect(DatasetScrollView.Rect.XMax + border, ActivitySpecificKeyField.Rect.YMax + areaHeight, Rect.Width / 8f, Rect.Height / 10);

			FirstTimeLabel = new Label()
			{
				Content = new GuiContent() { Text = "Force First Time" },
				Rect = new Rect(movableArea.X, movableArea.Y - (areaHeight / 2.0), Rect.Width / 5f, areaHeight)
			};

			Children.Add(FirstTimeLabel);

			// Without allowAutoSkip the checkbox is never created and its property stays null.
			if(allowAutoSkip)
			{
				AutomationInterruptMediaModeCheckBox = new CheckBox("AutoSkip") {
					Rect = new Rect(movableArea.XMax + border, ActivitySpecificKeyField.Rect.YMax + areaHeight, Rect.Width / 8f, Rect.Height / 10),
					Enabled = true
				};

				Children.Add(AutomationInterruptMediaModeCheckBox);
			}

			WarpButton = new Button ()
			{
				Name = "WarpButton",
				Content = new GuiContent() { Text = "WARP!" }, 
				Rect = new Rect(DatasetScrollView.Rect.XMax + border, Rect.Height * 0.85, Rect.Width / 4f, Rect.Height / 10)
			};
						
			Children.Add(WarpButton);

			FirstTimeButton = new Button ()
			{
				Name = "FirstTimeButton",
				Content = new GuiContent() { Text = "FALSE", Tooltip = "Activate here to toggle FirstTimeEver"}, 
				Rect = new Rect(DatasetScrollView.Rect.XMax + border, Rect.Height * 0.65, Rect.Width / 4f, Rect.Height / 10), 
				Enabled = true,
			};

			Children.Add(FirstTimeButton);
		}

		/// <summary>
		/// Key and value fields and the first-time toggle are left unchanged here.
		/// </summary>
		public void Reset()
		{
			//Reset scroll view of datasets
			DatasetScrollView.Children.Clear();

			//Reset all text fields to blank
			ActivityToWarpTo = string.Empty;
			DataSetToWarpTo = -1;
		}

		public void WireUpEvents()
		{
			// += copies the current delegate, so subscribers added to the window's event after
			// this call never reach the button, and calling this twice attaches the handlers
			// twice.
			if(WarpButton != null && WarpButtonPressed != null)
			{
				WarpButton.Pressed += WarpButtonPressed;
			}

			if(FirstTimeButton != null)
			{
				FirstTimeButton.Pressed += FirstTimeButtonPressed;
			}

			if(DatasetToWarpToField != null)
			{
				DatasetToWarpToField.Changed += DatasetFieldChanged;			
			}

			if(ActivityToWarpToField != null)
			{
				ActivityToWarpToField.Changed += ActivityFieldChanged;
			}

			// Only activity buttons built in the constructor are wired here; dataset buttons are
			// wired when SetUpDataSetScrollView creates them.
			foreach(var child in ActivityScrollView.Children)
			{
				var button = child as Button;

				if(button != null && ActivityButtonPressed != null)
				{
					button.Pressed += ActivityButtonPressed;
				}
			}
		}

		/// <summary>
		/// The button's text is the state itself: "FALSE" and "TRUE" swap, and any other text is
		/// left alone.
		/// </summary>
		private void FirstTimeButtonPressed(object sender, PopupWindowButtonClickEventArgs e)
		{		
			switch(FirstTimeButton.Content.Text)
			{
				case "FALSE":
					FirstTimeButton.Content = new GuiContent () { Text = "TRUE", Tooltip = "Activate here to toggle FirstTimeEver"};
					break;
				case "TRUE":
					FirstTimeButton.Content = new GuiContent () { Text = "FALSE", Tooltip = "Activate here to toggle FirstTimeEver"};
					break;

			}
		}

		/// <summary>
		/// Rows stack downward at _buttonHeight * i, so with a height of 20 the third activity sits
		/// at y=40.
		/// </summary>
		private void SetUpActivityButtons(List<String> activities)
		{
			int i = 0;
			foreach(var activity in activities)
			{
				Button btn = new Button()
				{
					Rect = new Rect(0, _buttonHeight * i, ActivityScrollView.ChildrenContainerViewRect.Width, _buttonHeight),
					Content = new GuiContent() { Text = activity }
				};
				
				ActivityScrollView.Children.Add (btn);
				i++;
			}
		}

		/// <summary>
		/// Needs at least two arrays: datasets[0] lists every id to show, and ids missing from
		/// datasets[1] get an "x" suffix. With [0]={7,3} and [1]={3}, this gives "3" at y=0 and
		/// "7x" at y=20.
		/// </summary>
		public void SetUpDataSetScrollView(short[][] datasets)
		{
			//reset old buttons
			DatasetScrollView.Children.Clear();

			int i = 0;

			DatasetScrollView.ChildrenContainerViewRect.Height = _buttonHeight * datasets[0].Length;

			// Sorts a copy, so the caller's array keeps its order.
			var orderedDatasetList = new List<short>(datasets[0]);
			orderedDatasetList.Sort();

			foreach(var id in orderedDatasetList)
			{
				var name = string.Empty + id;
				if(!datasets[1].Contains(id))
				{
					name += "x";
				}

				Button btn = new Button()
				{
					Rect = new Rect(0, _buttonHeight * i, DatasetScrollView.ChildrenContainerViewRect.Width, _buttonHeight),
					Content = new GuiContent() { Text = name }
				};

				// Attaches the handlers present at build time, so subscribers must exist before
				// this method runs.
				btn.Pressed += DatasetButtonPressed;
				DatasetScrollView.Children.Add (btn);
				i++;
			}
		}
	}
}
