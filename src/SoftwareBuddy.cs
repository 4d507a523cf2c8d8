/*
 * Main window of a Windows Forms tool that reads a chosen hand history text file and shows parsed
 * game history, cards played, the last hand and a player table. The constructor builds the
 * controls, then check_license uses Validation to pick registered, demo or locked-out mode.
 * Choosing a file copies it to logfile.txt in the working directory and points openFileDialog1 at
 * the copy. The file is then handed to one of four parsers chosen by StandardParser.whichBuild,
 * StandardParser.parse_file runs, and the text boxes are filled from StandardParser's results. A
 * 30-second timer then repeats this copy-parse-display cycle through the refresh handler until the
 * clear button stops it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PokerMate3
{
	public class SoftwareBuddy : System.Windows.Forms.Form
	{
		private System.Windows.Forms.RichTextBox playerWindow;
		private System.Windows.Forms.Label currentLabel;
		private System.Windows.Forms.RichTextBox messageWindow;
		private System.Windows.Forms.Button chooseButton;
		private System.Windows.Forms.Button refreshButton;
		private System.Windows.Forms.Label messageLabel;
		private System.Windows.Forms.RadioButton gameHistory;
		private System.Windows.Forms.RadioButton viewLastHand;
		private System.Windows.Forms.Label statusLabel;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.Label buyNowLabel;
		private System.Windows.Forms.Button clearButton;
		private System.Windows.Forms.RadioButton cardsPlayed;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label labelTable;
		private System.Windows.Forms.Label tableNameLabel;
		private System.Windows.Forms.Label labelTime;
		private System.Windows.Forms.Label labelUpdated;
		private System.Windows.Forms.Label labelPlayer;
		private System.Windows.Forms.Label labelMainPlayer;
		private OpenFileDialog licenseFileDialog;
		private System.Windows.Forms.Timer refreshTimer;

		private System.ComponentModel.Container components = null;

		/**********************************************************
		 * 
		 *  Tell main frame where the hand history file is
		 *  
		 **********************************************************/
		private string logFileDir = "";
		/// <summary>
		/// Full path of the file the user picked; copy_logfile copies from it and derives
		/// logFileDir and TableName from it, and the clear button empties it.
		/// </summary>
		private string logFilePath = "";

		// we copy the log file frequently and read the copy.
		// this avoids conflicts with PT and other apps
		// that might access the log file and lock it against reading.
		private string copyFilePath = System.IO.Directory.GetCurrentDirectory() + @"\logfile.txt";
		/// <summary>
		/// File-name part of logFilePath, set by copy_logfile and shown, possibly shortened, in
		/// tableNameLabel.
		/// </summary>
		private string TableName = "";
		private static bool autoUpdate = true;

		public SoftwareBuddy()
		{
			InitializeComponent();
			// Must follow InitializeComponent, because check_license writes to statusLabel,
			// messageWindow and buyNowLabel, which only exist once the controls are built.
			check_license();
		}

		protected override void Dispose(bool disposing)
		{
			// Managed components are released only on an explicit Dispose, not when called from a
			// finalizer.
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SoftwareBuddy));
			this.playerWindow = new System.Windows.Forms.RichTextBox();
			this.currentLabel = new System.Windows.Forms.Label();
			this.messageWindow = new System.Windows.Forms.RichTextBox();
			this.chooseButton = new System.Windows.Forms.Button();
			this.refreshButton = new System.Windows.Forms.Button();
			this.messageLabel = new System.Windows.Forms.Label();
			this.gameHistory = new System.Windows.Forms.RadioButton();
			this.viewLastHand = new System.Windows.Forms.RadioButton();
			this.statusLabel = new System.Windows.Forms.Label();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.clearButton = new System.Windows.Forms.Button();
			this.cardsPlayed = new System.Windows.Forms.RadioButton();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.labelTable = new System.Windows.Forms.Label();
			this.tableNameLabel = new System.Windows.Forms.Label();
			this.labelTime = new System.Windows.Forms.Label();
			this.labelUpdated = new System.Windows.Forms.Label();
			this.labelPlayer = new System.Windows.Forms.Label();
			this.labelMainPlayer = new System.Windows.Forms.Label();
			this.licenseFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.buyNowLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();

			// RichTextBox control (playerWindow)
			this.playerWindow.BackColor = System.Drawing.SystemColors.Control;
			this.playerWindow.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.playerWindow.Cursor = System.Windows.Forms.Cursors.Default;
			this.playerWindow.Font = new System.Drawing.Font("Courier New", 8.25f);
			this.playerWindow.Location = new System.Drawing.Point(528, 32);
			this.playerWindow.Name = "playerWindow";
			this.playerWindow.ReadOnly = true;
			this.playerWindow.Size = new System.Drawing.Size(256, 192);
			this.playerWindow.TabIndex = 1;
			this.playerWindow.Text = "...";

			// Label control (currentLabel)
			this.currentLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.currentLabel.Location = new System.Drawing.Point(528, 8);
			this.currentLabel.Name = "currentLabel";
			this.currentLabel.Size = new System.Drawing.Size(112, 24);
			this.currentLabel.TabIndex = 2;
			this.currentLabel.Text = "Current Players";

			// RichTextBox control (messageWindow)
			this.messageWindow.Cursor = System.Windows.Forms.Cursors.Default;
			this.messageWindow.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f);
			this.messageWindow.Location = new System.Drawing.Point(216, 56);
			this.messageWindow.Name = "messageWindow";
			this.messageWindow.ReadOnly = true;
			this.messageWindow.Size = new System.Drawing.Size(288, 168);
			this.messageWindow.TabIndex = 3;
			this.messageWindow.Text = "Please select the hand history file for your poker table.\n\n";

			// Button control (chooseButton)
			this.chooseButton.Location = new System.Drawing.Point(8, 64);
			this.chooseButton.Name = "chooseButton";
			this.chooseButton.Size = new System.Drawing.Size(72, 24);
			this.chooseButton.TabIndex = 4;
			this.chooseButton.Text = "choose file";
			this.chooseButton.Click += new System.EventHandler(this.chooseButton_Click);
			
			// Button control (refreshButton)
			this.refreshButton.Enabled = false;
			this.refreshButton.Location = new System.Drawing.Point(88, 64);
			this.refreshButton.Name = "refreshButton";
			this.refreshButton.Size = new System.Drawing.Size(56, 24);
			this.refreshButton.TabIndex = 5;
			this.refreshButton.Text = "refresh";
			this.refreshButton.Click += new System.EventHandler(this.refreshButton_Click);

			// Label control (messageLabel)
			this.messageLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.messageLabel.Location = new System.Drawing.Point(216, 8);
			this.messageLabel.Name = "messageLabel";
			this.messageLabel.Size = new System.Drawing.Size(132, 16);
			this.messageLabel.TabIndex = 6;
			this.messageLabel.Text = "Game Analysis";

			// RadioButton control (gameHistory)
			this.gameHistory.Checked = true;
			this.gameHistory.Enabled = false;
			this.gameHistory.Location = new System.Drawing.Point(224, 32);
			this.gameHistory.Name = "gameHistory";
			this.gameHistory.Size = new System.Drawing.Size(96, 16);
			this.gameHistory.TabIndex = 8;
			this.gameHistory.TabStop = true;
			this.gameHistory.Text = "Game history";
			this.gameHistory.Click += new System.EventHandler(this.gameHistory_Click);

			// RadioButton control (viewLastHand)
			this.viewLastHand.Enabled = false;
			this.viewLastHand.Location = new System.Drawing.Point(432, 32);
			this.viewLastHand.Name = "viewLastHand";
			this.viewLastHand.Size = new System.Drawing.Size(72, 16);
			this.viewLastHand.TabIndex = 9;
			this.viewLastHand.Text = "Last hand";
			this.viewLastHand.Click += new System.EventHandler(this.viewLastHand_Click);

			// Label control (statusLabel)
			this.statusLabel.Font = new System.Drawing.Font("Times New Roman", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.statusLabel.ForeColor = System.Drawing.Color.Black;
			this.statusLabel.Location = new System.Drawing.Point(16, 96);
			this.statusLabel.Name = "statusLabel";
			this.statusLabel.Size = new System.Drawing.Size(176, 24);
			this.statusLabel.TabIndex = 10;
			this.statusLabel.Text = "(no logfile selected)";
			this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

			// Button control (clearButton)
			this.clearButton.Enabled = false;
			this.clearButton.Location = new System.Drawing.Point(152, 64);
			this.clearButton.Name = "clearButton";
			this.clearButton.Size = new System.Drawing.Size(48, 24);
			this.clearButton.TabIndex = 11;
			this.clearButton.Text = "clear ";
			this.clearButton.Click += new System.EventHandler(this.clearButton_Click);

			// RadioButton control (cardsPlayed)
			this.cardsPlayed.Enabled = false;
			this.cardsPlayed.Location = new System.Drawing.Point(328, 32);
			this.cardsPlayed.Name = "cardsPlayed";
			this.cardsPlayed.Size = new System.Drawing.Size(96, 16);
			this.cardsPlayed.TabIndex = 12;
			this.cardsPlayed.Text = "Cards played";
			this.cardsPlayed.Click += new System.EventHandler(this.cardsPlayed_Click);

			// PictureBox control (pictureBox1)
			this.pictureBox1.BackColor = System.Drawing.SystemColors.Control;
			this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox1.Image = (System.Drawing.Image)resources.GetObject("pictureBox1.Image");
			this.pictureBox1.Location = new System.Drawing.Point(8, 8);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(192, 48);
			this.pictureBox1.TabIndex = 13;
			this.pictureBox1.TabStop = false;
		
			// Label control (labelTable)
			this.labelTable.Font = new System.Drawing.Font("Microsoft Sans Serif", 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.labelTable.Location = new System.Drawing.Point(8, 176);
			this.labelTable.Name = "labelTable";
			this.labelTable.Size = new System.Drawing.Size(56, 24);
			this.labelTable.TabIndex = 14;
			this.labelTable.Text = "Log File:";
			this.labelTable.Visible = false;

			// Label control (tableNameLabel)
			this.tableNameLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9f);
			this.tableNameLabel.Location = new System.Drawing.Point(72, 176);
			this.tableNameLabel.Name = "tableNameLabel";
			this.tableNameLabel.Size = new System.Drawing.Size(136, 24);
			this.tableNameLabel.TabIndex = 15;
			this.tableNameLabel.Text = "---";
			this.tableNameLabel.Visible = false;
			
			// Label control (labelTime)
			this.labelTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.labelTime.Location = new System.Drawing.Point(8, 200);
			this.labelTime.Name = "labelTime";
			this.labelTime.Size = new System.Drawing.Size(64, 24);
			this.labelTime.TabIndex = 16;
			this.labelTime.Text = "Updated:";
			this.labelTime.Visible = false;

			// Label control (labelUpdated)
			this.labelUpdated.Font = new System.Drawing.Font("Microsoft Sans Serif", 9f);
			this.labelUpdated.Location = new System.Drawing.Point(72, 200);
			this.labelUpdated.Name = "labelUpdated";
			this.labelUpdated.Size = new System.Drawing.Size(136, 24);
			this.labelUpdated.TabIndex = 17;
			this.labelUpdated.Text = "---";
			this.labelUpdated.Visible = false;

			// Label control (labelPlayer)
			this.labelPlayer.Font = new System.Drawing.Font("Microsoft Sans Serif", 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.labelPlayer.Location = new System.Drawing.Point(8, 152);
			this.labelPlayer.Name = "labelPlayer";
			this.labelPlayer.Size = new System.Drawing.Size(64, 24);
			this.labelPlayer.TabIndex = 18;
			this.labelPlayer.Text = "Player:";
			this.labelPlayer.Visible = false;
			
			// Label control (labelMainPlayer)
			this.labelMainPlayer.Font = new System.Drawing.Font("Microsoft Sans Serif", 9f);
			this.labelMainPlayer.Location = new System.Drawing.Point(72, 152);
			this.labelMainPlayer.Name = "labelMainPlayer";
			this.labelMainPlayer.Size = new System.Drawing.Size(136, 24);
			this.labelMainPlayer.TabIndex = 19;
			this.labelMainPlayer.Text = "---";
			this.labelMainPlayer.Visible = false;

			// Label control (buyNowLabel)
			this.buyNowLabel.Font = new System.Drawing.Font("Arial", 8.25f, System.Drawing.FontStyle.Underline | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, 0);
			this.buyNowLabel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.buyNowLabel.Location = new System.Drawing.Point(16, 120);
			this.buyNowLabel.Name = "buyNowLabel";
			this.buyNowLabel.Size = new System.Drawing.Size(176, 24);
			this.buyNowLabel.TabIndex = 20;
			this.buyNowLabel.Text = "Buy Now!";
			this.buyNowLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.buyNowLabel.Visible = false;
			this.buyNowLabel.Click += new System.EventHandler(this.buyNowLabel_Click);

			// the whole application
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(788, 238);
			this.Controls.Add(this.buyNowLabel);
			this.Controls.Add(this.labelMainPlayer);
			this.Controls.Add(this.labelPlayer);
			this.Controls.Add(this.labelUpdated);
			this.Controls.Add(this.labelTime);
			this.Controls.Add(this.tableNameLabel);
			this.Controls.Add(this.labelTable);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.cardsPlayed);
			this.Controls.Add(this.clearButton);
			this.Controls.Add(this.statusLabel);
			this.Controls.Add(this.viewLastHand);
			this.Controls.Add(this.gameHistory);
			this.Controls.Add(this.messageLabel);
			this.Controls.Add(this.refreshButton);
			this.Controls.Add(this.chooseButton);
			this.Controls.Add(this.messageWindow);
			this.Controls.Add(this.currentLabel);
			this.Controls.Add(this.playerWindow);
			this.Name = "SoftwareBuddy";
			this.Text = "Poker Mate v3.1";
			this.ResumeLayout(false);

		}
		/**********
		 *
		 *  STARTUP
		 **********/
		[STAThread]
		static void Main() 
		{
			// Any exception that escapes Application.Run ends the program with its message.
			try
			{
				// STAThread on Main is required for Windows Forms and its common dialogs such as
				// OpenFileDialog.
				Application.Run(new SoftwareBuddy());
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message, "Poker Mate v3.1");
			}
		}

		/// <summary>
		/// Three outcomes: a parsed license shows its status plus the installed-programs report; an
		/// unexpired demo marks LicenseChecksum1 as "demo" and shows the countdown and the buy
		/// link; otherwise demo_lockout disables file selection.
		/// </summary>
		private void check_license()
		{
			// if we find a license.dat, the user
			// is registered
			if (Validation.parse_license())
			{
				statusLabel.Text = "License file found.";
				messageWindow.Text += Validation.check_installed_programs();
			}
			else // unregistered user
			{
				// check to see if demo has expired
				if (Validation.demo_not_expired())
				{
					// demo_lockout and clearButton_Click later compare LicenseChecksum1 with
					// "demo" to choose which message to show.
					Validation.LicenseChecksum1 = "demo";

					// set text to demo mode
					this.Text = "Poker Mate v3.1 (Demo Mode)";

					statusLabel.Text = "No license.dat file found.";
					messageWindow.Text += "THIS DEMO WILL STOP WORKING IN " + Validation.DemoDays + " DAYS!\n";
					messageWindow.Text += "<-- Click 'Buy Now' to get Poker Mate for just $21.99 US\n\n";
					messageWindow.Text += "PLEASE CHOOSE THE LOG FILE FOR YOUR TABLE.\n";
					messageWindow.Text += "<-- Do this by clicking the 'Choose File' button\n\n\n";
					statusLabel.Text = "Demo expires in " + Validation.DemoDays + " days.";
					statusLabel.ForeColor = System.Drawing.Color.Red;
					buyNowLabel.Visible = true;
					messageWindow.Text += Validation.check_installed_programs();
				}
				else // demo in the past
				{
					demo_lockout();
					return;
				}
			}

		}// check_license
		

		/**********
		 * 
		 * EVENT HANDLERS
		 * 
		 **********
		 * 
		 * 
		 ***************************************
		 *  CHOOSE BUTTON:
		 *     Show dialog to choose a file
		 *     Copy file to a local dir for use
		 * 
		 *     
		 ***************************************/
		private void chooseButton_Click(object sender, System.EventArgs e)
		{
			prep_file_dialog();
			if(this.openFileDialog1.ShowDialog() == DialogResult.OK) 
			{
				// CheckFileExists is the dialog option, which Reset in prep_file_dialog leaves
				// true, so this branch follows the OK result.
				if ( openFileDialog1.CheckFileExists) 
				{
					statusLabel.Text = "Reading log file...";
					// Update repaints the label at once, so the message shows while the copy and
					// parse below block the UI thread.
					statusLabel.Update();
					// saving the path ensures it will remain intact
					logFilePath = openFileDialog1.FileName;

					// if we can copy the chosen file to a local
					// destination for processing, proceed...
					if(copy_logfile())
					{
						// The build is detected only here; refreshButton_Click reuses
						// StandardParser.whichBuild as it stands. Any value other than "ps", "tp"
						// or "ap" falls through to ParseParty.
						StandardParser.detect_build(openFileDialog1, logFilePath);

						if (StandardParser.whichBuild.Equals("ps"))
						{
							ParseStars.parse_logfile(openFileDialog1);
						}
						else if(StandardParser.whichBuild.Equals("tp"))
						{
							ParseTitan.parse_logfile(openFileDialog1);
						}
						else if(StandardParser.whichBuild.Equals("ap"))
						{
							ParseAbsolute.parse_logfile(openFileDialog1);
						}
						else
						{
							ParseParty.parse_logfile(openFileDialog1);
						}

						// things look good
						StandardParser.parse_file();
						
						// update reports n' such
						update_text_windows();

						// disable these
						chooseButton.Enabled = false;

						// allow these to be enabled
						refreshButton.Enabled = true;
						clearButton.Enabled = true;
						gameHistory.Enabled = true;

						// set a timer to auto-refresh
						refreshTimer = new Timer();
						// Ticks call the same handler as the refresh button, so automatic and
						// manual refreshes follow one path; 30000 ms is 30 seconds.
						refreshTimer.Tick += new System.EventHandler(refreshButton_Click);
						refreshTimer.Interval = 30000;
						refreshTimer.Start();
					}
				}
			}
		}//End chooseButton_Click

		private void prep_file_dialog()
		{
			//==========================================
			// use the last dir or get the default from os
			//==========================================
			string defaultDirPath = System.Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);  
			// Keeps the folder of the last chosen file, falling back to My Documents, then
			// C:\Program Files\, then C:\; if none exists, logFileDir keeps its current value.
			if ( logFileDir.Length <= 0 || !System.IO.Directory.Exists(logFileDir) )
			{
				if ( System.IO.Directory.Exists(defaultDirPath) )
				{
					logFileDir = defaultDirPath;
				}
				else if ( System.IO.Directory.Exists(@"C:\Program Files\") )
				{
					logFileDir = @"C:\Program Files\";
				}
				else if ( System.IO.Directory.Exists(@"C:\") )
				{
					logFileDir = @"C:\";
				}
			}// dir for dialog set


			//======================================
			// set the dialog's properties
			//======================================
			openFileDialog1.Reset();
			// Reset first clears any earlier FileName or filter state before the properties are
			// set again.
			openFileDialog1.Title = "Choose Your Log File";
			openFileDialog1.InitialDirectory = logFileDir;
			openFileDialog1.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
			// FilterIndex is 1-based, so 2 preselects "All files (*.*)".
			openFileDialog1.FilterIndex = 2;
			openFileDialog1.RestoreDirectory = true;
		}

		private bool copy_logfile()
		{
			bool fileCopied = false;

			// we already have the log file's path and name
			// here we update the view to indicate the log file
			int tempIndex = logFilePath.LastIndexOf('\\') + 1;
			TableName = logFilePath.Substring(tempIndex);
			logFileDir = logFilePath.Substring(0, tempIndex);
			tableNameLabel.Text = TableName;
			// Names over 15 characters are cut to 12 plus "...", so the label never shows more
			// than 15.
			if(tableNameLabel.Text.Length > 15) {
				tableNameLabel.Text = tableNameLabel.Text.Substring(0, 12) + "...";
			}
			// reveal these labels
			labelTable.Visible = true;
			tableNameLabel.Visible = true;
			labelPlayer.Visible = true;
			labelMainPlayer.Visible = true;
			System.DateTime now = System.DateTime.Now;
			// Every occurrence of the four-digit year in the culture's date string is replaced by
			// its last two digits.
			labelUpdated.Text = now.ToString().Replace(now.ToString("yyyy"), now.ToString("yy"));
			labelTime.Visible = true;
			labelUpdated.Visible = true;

			try
			{
				// Overwrite is true, so each refresh replaces the previous copy.
				System.IO.File.Copy(logFilePath, copyFilePath, true);
				// only allow OpenFileDialog to search for the copy file
				openFileDialog1.FileName = copyFilePath;
				// Parsers receive openFileDialog1, so they read the copy named in FileName rather
				// than the user's file.
				fileCopied = true;
			}
			catch (System.Exception ie)
			{
				statusLabel.Text = "Cannot read hand history.";
				messageWindow.Text = "Poker Mate was unable to read your table hand history file.\n\n";
				messageWindow.Text += "REASON: " + ie.Message + "\n\n";
				messageWindow.Text += "Please try again in a few seconds.\n";
			}
			return fileCopied;
		}

		private void update_text_windows()
		{
			// Results are shown only when Validation.validate_license passes; otherwise
			// demo_lockout replaces the text.
			if(Validation.validate_license())
			{
				// The cards-played and last-hand views are enabled only here, after a successful
				// validation.
				cardsPlayed.Enabled = true;
				viewLastHand.Enabled = true;

				messageWindow.Text = StandardParser.GameHistory;
				playerWindow.Text = "player_name\tflop%\tpf_rz\tnet\n";
				playerWindow.Text += "------------------------------\n";
				playerWindow.Text += StandardParser.CurrentPlayerList;
				labelMainPlayer.Text = StandardParser.LicenseOwner;
				statusLabel.Text = "Log file loaded.";

				viewLastHand.Checked = false;
				cardsPlayed.Checked = false;
				gameHistory.Checked = true;

				// post the reminder
				if ( Validation.DemoDays > 0 )
				{
					statusLabel.Text = "Demo expires in " + Validation.DemoDays + " days.";
				}
			}
			else
			{
				this.demo_lockout();
			}
			scroll_msg_window();	// always ensure visibility
		}//End of update_text_windows

		private void demo_lockout()
		{
			// check if error came from hand log or expired demo
			if(Validation.LicenseChecksum1.Length > 0 && !Validation.LicenseChecksum1.Equals("demo"))
			{
				statusLabel.Text = "Unable to validate.";
				messageWindow.Text = "Poker Mate was unable to validate your license.\n\n";
				messageWindow.Text += "This could be due to an invalid or incomplete log file.\n\n";
				messageWindow.Text += "Please play at least one more hand, then try again.\n\n";
			}
			else
			{
				statusLabel.Text = "Demo period ended.";
				messageWindow.Text = "Your Poker Mate demo period has expired!\n\n";
				messageWindow.Text += "Buy it now for $21.99 US!\n\n";
				messageWindow.Text += "Go to http://www.vendor.example/PokerMate\nor just Google 'Poker Mate'\n\n";
			}

			//disable button so user has to select file again
			chooseButton.Enabled = false;
			
			// konk out the radio buttons too
			viewLastHand.Checked = false;
			cardsPlayed.Checked = false;
			gameHistory.Checked = true;
		}


		private void scroll_msg_window()
		{
			// Focus, a zero-length selection at the end and ScrollToCaret together bring the last
			// line of text into view.
			messageWindow.Focus();
			messageWindow.Select(messageWindow.TextLength, 0);
			messageWindow.ScrollToCaret();

		}//End of scroll_msg_window

		/**********
		 * 
		 * EVENT HANDLERS:
		 * 
		 * *********
		 * refreshButton_Click:
		 * 	 we presume the logfile has not been cleared or changed...
		 *   thus, we will only copy the logfile again, refreshing the
		 *   file, but leaving the text window settings as they are.
		 * *********/
		private void refreshButton_Click(object sender, System.EventArgs e)
		{
			// copy_logfile copies from logFilePath and resets FileName to the copy on success, so
			// the parsers below read the fresh copy.
			openFileDialog1.FileName = logFilePath;
			if(copy_logfile())
			{
				if (StandardParser.whichBuild.Equals("ps"))
				{
					ParseStars.parse_logfile(openFileDialog1);
				}
				else if(StandardParser.whichBuild.Equals("tp"))
				{
					ParseTitan.parse_logfile(openFileDialog1);
				}
				else if(StandardParser.whichBuild.Equals("ap"))
				{
					ParseAbsolute.parse_logfile(openFileDialog1);
				}
				else
				{
					ParseParty.parse_logfile(openFileDialog1);
				}

				// things look good
				StandardParser.parse_file();
						
				// update reports n' such
				update_text_windows();

				// Stop then Start restarts the 30-second countdown, so a manual refresh delays the
				// next automatic one.
				refreshTimer.Stop();
				refreshTimer.Start();
			}
		}
		private void gameHistory_Click(object sender, System.EventArgs e)
		{
			// The three views share messageWindow; each handler sets Checked on all three radio
			// buttons itself.
			viewLastHand.Checked = false;
			cardsPlayed.Checked = false;
			gameHistory.Checked = true;

			messageWindow.Text = StandardParser.GameHistory;
			scroll_msg_window();

		}//End of gameHistory

		private void viewLastHand_Click(object sender, System.EventArgs e)
		{
			gameHistory.Checked = false;
			cardsPlayed.Checked = false;
			viewLastHand.Checked = true;

			// An empty summary shows a placeholder instead of a blank window.
			if ( StandardParser.LastHandSummary.Length > 0 )
			{
				messageWindow.Text = StandardParser.LastHandSummary;
			}
			else
			{
				messageWindow.Text = "(not enough data to display)";
			}
			scroll_msg_window();

		}//End of viewLastHand_Click

		private void cardsPlayed_Click(object sender, System.EventArgs e)
		{
			gameHistory.Checked = false;
			viewLastHand.Checked = false;
			cardsPlayed.Checked = true;

			messageWindow.Text = StandardParser.CardsPlayed;
			scroll_msg_window();
		}//End of cardsPlayed_Click

		private void clearButton_Click(object sender, System.EventArgs e)
		{
			// Returns the form to its pre-choose state: path and dialog reset, buttons and labels
			// hidden or disabled, timer stopped.
			logFilePath = "";
			openFileDialog1.Reset();

			// conk out these buttons
			refreshButton.Enabled = false;
			clearButton.Enabled = false;
			chooseButton.Enabled = true;

			//restore labels to initial state
			labelTable.Visible = false;
			tableNameLabel.Visible = false;
			labelTime.Visible = false;
			labelUpdated.Visible = false;
			labelPlayer.Visible = false;
			labelMainPlayer.Visible = false;

			// konk out the radio buttons too
			gameHistory.Enabled = false;
			cardsPlayed.Enabled = false;
			viewLastHand.Enabled = false;

			// stop reparsing log file
			refreshTimer.Stop();

			// reset info boxes
			playerWindow.Text = "---";
			// The message depends on whether check_license set demo mode.
			if(Validation.LicenseChecksum1.Equals("demo"))
			{
				messageWindow.Text = "Poker Mate is running in demo mode.\n\n";
				messageWindow.Text += "Buy it now for $21.99 US!\n\n";
				messageWindow.Text += "Go to http://www.vendor.example/PokerMate\nor just Google 'Poker Mate'\n\n";
			}
			else
			{
				messageWindow.Text = "Please select a log file.";
			}
			statusLabel.Text = "(no logfile selected)";
			scroll_msg_window();
		}

		private void upgradeLinkLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Retrieve the target address from the associated LinkData.
			string targetURL = e.Link.LinkData.ToString();
			// The link's LinkData string is passed to the shell, which opens it with its
			// associated program.
			System.Diagnostics.Process.Start(targetURL);
		}//End of upgradeLinkLabel_LinkClicked

		private void buyNowLabel_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Opens the order page in Internet Explorer; if the process cannot start, the
				// status label shows a search hint instead.
				System.Diagnostics.Process.Start("IExplore.exe", "www.vendor.example/PokerMate/order.php?DemoClick=true");
			}
			catch (System.Exception)
			{
				statusLabel.Text = "Google: Poker Mate";
			}
		}//End of buyNowLabel_Click
	}//End of SoftwareBuddy class
}//End of PokerMate3 namespace
