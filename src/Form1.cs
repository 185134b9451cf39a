/*
 * Runs the main window of a tool that talks to devices over serial ports. LoadSettings turns a
 * settings text into tabs, group boxes and RS485 group objects stored in MassRS, and MassProt maps
 * each tab to a protocol entry in F2.MassProtBase. Three timers drive three jobs: timer1 polls tab
 * 0 over and over, timer2 reads the current tab once, and timer3 writes the current tab. On each
 * tick a Send step moves a cursor over the groups and sends the next request packet. Port data is
 * marshalled to Receive, which feeds the bytes to the group under the running job's cursor.
 * ConnectTab opens a tab's port and, for locked protocols, sends a registration query whose answer
 * decides whether writing is enabled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.IO.Ports;
using System.Threading;

namespace ARM
{
	public partial class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Gate checked by the three Send steps. Receive and SetToExcel clear it while they work,
		/// so a timer step that runs then (for example while one of their message boxes pumps
		/// messages) does nothing.
		/// </summary>
		private bool Flag=true;
		/// <summary>
		/// Set when writing is allowed: either the protocol is not locked, or the registration
		/// answer handled in Receive passed F2.CheckForNum. Read and auto jobs re-enable the write
		/// controls only when this is true.
		/// </summary>
		private bool isRigth = false;
		private const int MinHeight = 150, MinWidth = 415;
		public bool _continue=true;
		private WorkWithExcel Excel;
		/// <summary>
		/// Milliseconds spent in the current auto-poll cycle, added one timer1 interval per step
		/// and reset when a cycle is exported.
		/// </summary>
		public int SummTime=0;
		/// <summary>
		/// Cursors and retry counts for the auto, once-read and write jobs. Setting a cursor to -1
		/// tells the next Send step to start a fresh run.
		/// </summary>
		private int CurReadA = 0 ,CurReadO=0, CurWrite=0,counter=0, CurReRead=0, CurReWrite=0;
		private Form1 F1;
		private Form2 F2;
		private Form3 F3;
		private Form4 F4, F4_TestWindow, F4_Settings, F4_ManSPU, F4_Man9b;
		private Form5 F5;
		/// <summary>
		/// Index of the current tab. ConnectTab's parameter and LoadSettings' building code use the
		/// same name.
		/// </summary>
		public int Tabs;
		/// <summary>
		/// Group objects indexed as [tab][group]. A row is created when a tab is added and grows by
		/// one slot per group line.
		/// </summary>
		public RS485[][] MassRS;
		/// <summary>
		/// Protocol index into F2.MassProtBase for each tab, in tab order.
		/// </summary>
		public int[] MassProt;
		/// <summary>
		/// Cached lines of the settings file and of the two reference texts. Both Find overloads
		/// and the Make methods read these, not the files.
		/// </summary>
		private string[] Lines_Settings, Lines_ManSPU, Lines_Man9b;
		/// <summary>
		/// Set by LoadSettings when a group of the matching kind is created; if a tab has several,
		/// the last one created wins. The date and clock click handlers and the report events reach
		/// groups through these fields.
		/// </summary>
		private RS485_Summ_for_Day PointToSummForDay;
		private RS485_Values_for_Day PointToValuesForDay;
		private RS485_Setup_clock PointToSetupClock;
		private RS485_Values_for_Month PointToValuesForMonth;
		private RS485_Din_Zhurnal PointToDinZhurnal;
		private RS485_Din_Arhiv PointToDinArhiv;
		private RS485_9b_Report PointTo9BReport;
		/// <summary>
		/// Separate group used only for the registration query on locked protocols. Its replies are
		/// routed through Receive's last branch.
		/// </summary>
		private RS485_5b_2 SerialPP;
		/// <summary>
		/// Signatures used to marshal the DataReceived handler and the timer ticks onto the UI
		/// thread through BeginInvoke.
		/// </summary>
		public delegate void DelegateForReceive(bool Fl);
		public delegate void DelegateForTimer();
		/// <summary>
		/// Byte and step counter shown in the status bar and echoed to the test window. The setter
		/// touches F4_TestWindow, so the counter can only be set after the constructor has created
		/// that window.
		/// </summary>
		private int Counter
		{
			 get{ return counter; }
			 set 
			{
				counter=value;
				// Wraps to 0 once it passes 32000, so 32001 is shown as 0.
				if(counter>32000)counter=0;
				toolStripStatusLabel2.Text=counter.ToString(); 
				F4_TestWindow.richTextBox1.AppendText(counter.ToString()+">"); 
			}
		}
		private SaveProperties SvP;
		/// <summary>
		/// Order matters here: F2 has to exist before SvP is built over F2.MassProtBase. The three
		/// Form4 windows need their paths before LoadSettings reads their text boxes.
		/// </summary>
		public Form1()
		{
			InitializeComponent();
			
			F1=this;
			F2=new Form2();
			F3=new Form3();
			TextBox F=new TextBox();
		
			SerialPP=new RS485_5b_2();
			
			
			// Binds every SerialPP entry to one throwaway TextBox, so the registration group has a
			// table before any reply arrives.
			for(int i=0;i<SerialPP.Count;i++)
			{
				SerialPP.SetTable(i, 1, 1,"" ,ref F,ref F, ' ');				
			}
			SvP=new SaveProperties(ref F2.MassProtBase);
			SvP.LoadProp();
			F4_TestWindow=new Form4();	
			F4_Settings = new Form4();
			F4_Settings.Path = SvP.SettingsPath;
			F4_ManSPU = new Form4();
			F4_ManSPU.Path = SvP.ManualSPUPG;
			F4_Man9b = new Form4();
			F4_Man9b.Path = SvP.ManualPP;
			Excel=new WorkWithExcel();
			// Missing bitmaps are ignored here; the buttons just stay without images.
			try
			{
			toolStripButton1.Image=Image.FromFile("Resourses/Start.bmp");
			toolStripButton2.Image=Image.FromFile("Resourses/Start.bmp");
			toolStripButton3.Image=Image.FromFile("Resourses/Write.bmp");	
			toolStripButton4.Image=Image.FromFile("Resourses/Save.bmp");
			toolStripButton5.Image=Image.FromFile("Resourses/Load.bmp");
			toolStripButton7.Image=Image.FromFile("Resourses/Excel.bmp");
			}catch{}
			LoadSettings();
		}
		/// <summary>
		/// Toggles live export of tab 0. When starting, it builds one column header per value
		/// across all of tab 0's groups, in group order. For example, groups with Count 3 and 5
		/// give 8 headers, and ValForExcel is sized to match. If creating the workbook throws, the
		/// menu stays unchecked and export does not start. If a workbook already exists, a new
		/// sheet is added instead.
		/// </summary>
		void ActivateExportToExcel()
		{
			if(exportToExcelToolStripMenuItem.Checked)
			{
				exportToExcelToolStripMenuItem.Checked=false;
				toolStripButton7.Image=Image.FromFile("Resourses\\Excel.bmp");
				toolStripStatusLabel5.Text="Экспорт остановлен";
				Excel.Set=false;
			}
			else
			{
				int Am=0, k=0;
				string[] Mass;
				for(int j=0;j<MassRS[0].Length;j++)
				{
					Am+=MassRS[0][j].Count;
				}
				ValForExcel=new string[Am];
				Mass=new string[Am];
				for(int j=0;j<MassRS[0].Length;j++)
				{
					for(int i=0;i<MassRS[0][j].Count;i++)
					{
						Mass[k]=MassRS[0][j].GetComment(i);
						k++;
					}			
				}

				if(Excel.isEnable==false)
				{
					try{Excel.CreateBook(Mass);}
					catch{MessageBox.Show("Ошибка при инициализации Excel!");return;}		
				}
				else
				{
					// Set is raised before CreateSheet, matching the check that SendForReadAuto
					// makes before each export.
					Excel.Set=true;
					Excel.CreateSheet(Mass);						
				}
				exportToExcelToolStripMenuItem.Checked=true;
				toolStripButton7.Image=Image.FromFile("Resourses\\Excel2.bmp");
				toolStripStatusLabel5.Text="Экспорт начат";		
			}		
		}
		/// <summary>
		/// Flattens the current values of every group on tab 0 into ValForExcel and hands them to
		/// Excel. It relies on each group's GetValues returning as many items as its Count gave
		/// when ActivateExportToExcel sized the buffer.
		/// </summary>
		void SetToExcel()
		{
			Flag=false;
			try
			{
			object[] ValMass;
			int n=0;
			for (int i=0;i<MassRS[0].Length;i++)
			{
				ValMass=MassRS[0][i].GetValues();
				for(int j=0;j<ValMass.Length;j++)
				{					
					// Numeric values are written with three decimals, so 2.5 becomes "2.500". A
					// value that does not convert to double falls back to its ToString text.
					try{ValForExcel[j+n]=Convert.ToDouble(ValMass[j]).ToString("F03");}
					catch{ValForExcel[j+n]=ValMass[j].ToString();}
				}

				// n is the running offset. The second group's values start right after the first
				// group's last column.
				n+=ValMass.Length;
			}	
			Excel.SetValue(ref ValForExcel);
			}catch{MessageBox.Show("Ошибка транспорта в Excel!");}
			Flag=true;
		}
		
		private string[] ValForExcel;
		/// <summary>
		/// One timer1 step of the auto poll over tab 0. A group that has not answered is asked
		/// again on every step; there is no retry limit. After the last group, the cycle waits
		/// until SummTime reaches the protocol's Auto value times 1000, then exports, clears the
		/// groups and starts again. For example, with Delay 500 and Auto 10, about 20 steps pass
		/// per cycle, counted from the cycle's start.
		/// </summary>
		void SendForReadAuto()
		{
			if(Flag)
			{			
				SummTime+=timer1.Interval;
				// Start of a run: cursor to 0, every group marked inactive, and timer1 switched on
				// here rather than in AutoQuery.
				if(CurReadA==-1)
				{	
					CurReadA++;					
					for(int i=0;i<MassRS[0].Length;i++)MassRS[0][i].SetAllUnActive();
					if(this.timer1.Enabled==false)this.timer1.Enabled=true;
				}
				else
				{
					if(CurReadA<MassRS[0].Length)
					{
						if(MassRS[0][CurReadA].IsRead)
						{
							CurReadA++;
						}
					}
				}
				if(CurReadA==MassRS[0].Length)
				{
					// Returning early keeps CurReadA at the end, so later ticks keep landing here
					// until the waiting time has passed.
					if(SummTime<F2.MassProtBase[MassProt[0]].Auto*1000)return;
					if(Excel.isEnable&&Excel.Set)
					{
						SetToExcel();
						// SetToExcel may leave Excel.Set false. Since the menu is still checked,
						// calling the toggle then runs its stop branch.
						if(!Excel.Set)ActivateExportToExcel();
					}
					for(int i=0;i<MassRS[0].Length;i++)MassRS[0][i].SetAllUnActive();
					SummTime=0;
					CurReadA=0;
					Counter=0;

				}
				F4_TestWindow.richTextBox1.AppendText("----------------------------------------\n");
				// The channel is read from the protocol on every step, so an edit in the channel
				// box applies from the next request on.
				MassRS[0][CurReadA].ChannelNumber=F2.MassProtBase[MassProt[0]].Channel;
				byte[] ch=MassRS[0][CurReadA].GetPacketForRead();	
				if(ch!=null)
				{
					// Sends only LengthOfRead bytes of the packet.
					F2.MassProtBase[MassProt[0]].serialPort.Write(ch,0,MassRS[0][CurReadA].LengthOfRead);
					this.toolStripStatusLabel5.Text="Запрос";
				}
				else
				{
					MessageBox.Show("Некорректный ввод или операция неразрешена!");
				}				
			}	
		}
		/// <summary>
		/// One timer2 step of the single read over the current tab. A group counts as done when
		/// IsRead is true. Silent groups are asked again until CurReRead passes the protocol's
		/// Repeat, then skipped. For example, Repeat 2 allows the first send plus two more; the
		/// third silent tick moves on. Finishing restores the auto and, if isRigth, the write
		/// controls.
		/// </summary>
		void SendForReadOnce()
		{
			if(Flag)
			{	
				// Start of a run: all groups of the tab marked inactive, and timer2 enabled here.
				// The first group's packet is then sent further down in this same call.
				if(CurReadO==-1)
				{	
					for(int i=0;i<MassRS[Tabs].Length;i++)MassRS[Tabs][i].SetAllUnActive();
					CurReRead=0;
					CurReadO=0;
					timer2.Enabled=true;
				}
				else			
				{
					if(MassRS[Tabs][CurReadO].IsRead)
					{
						CurReRead=0;
						// Advances to the next group or, if this was the last one, ends the run as
						// completed.
						if(CurReadO<MassRS[Tabs].Length-1)
						{
							CurReadO++;
							CurReRead=0;
							toolStripProgressBar1.Value+=1;
						}
						else
						{
							timer2.Enabled=false;
							toolStripProgressBar1.Value=toolStripProgressBar1.Maximum;
							toolStripButton1.Enabled = true;
							автоопросToolStripMenuItem.Enabled=true;
							if(isRigth)
							{
								toolStripButton3.Enabled = true;
								записатьToolStripMenuItem.Enabled=true;
							}
							toolStripStatusLabel5.Text="Считывание завершено";						
							считатьToolStripMenuItem.Checked=false;
							toolStripButton2.Image=Image.FromFile("Resourses\\Start.bmp");
							return;
						}					
					}
					else
					{				
						// Silent ticks are not counted for groups named "Данные за месяц" or
						// "Почасовые за день", nor for the 9-byte report group. They are counted
						// for the dynamic archive only once its Current has reached
						// RS485_Din_Arhiv.N. These groups are simply asked again on every tick.
						if(MassRS[Tabs][CurReadO].Name!="Данные за месяц"&&MassRS[Tabs][CurReadO].Name!="Почасовые за день"&&(MassRS[Tabs][CurReadO]!=PointToDinArhiv||PointToDinArhiv.Current>=RS485_Din_Arhiv.N))
						{
							if(MassRS[Tabs][CurReadO]!=PointTo9BReport)
							{
								toolStripStatusLabel5.Text="Ответа нет";
								// If the archive received bytes since the last tick, the flag is
								// cleared and this tick sends nothing. That gives the archive
								// another interval before its next request.
								if(MassRS[Tabs][CurReadO]==PointToDinArhiv&&PointToDinArhiv.IsGetting)
								{
									PointToDinArhiv.IsGetting=false;
									return;
								}
								CurReRead+=1;
							}
						}
						// Past the retry limit, the group is skipped. If it was the last one, the
						// run ends with the "Не считано" status.
						if(CurReRead>F2.MassProtBase[MassProt[Tabs]].Repeat)
						{
							if(CurReadO<MassRS[Tabs].Length-1)
							{
								toolStripStatusLabel5.Text="Ответа нет";
								CurReadO++;
								CurReRead=0;
								toolStripProgressBar1.Value+=1;
							}
							else
							{
								timer2.Enabled=false;
								toolStripProgressBar1.Value=toolStripProgressBar1.Maximum;
								toolStripButton1.Enabled = true;
								автоопросToolStripMenuItem.Enabled=true;
								if(isRigth)
								{
								toolStripButton3.Enabled = true;
								записатьToolStripMenuItem.Enabled=true;
								}
								toolStripStatusLabel5.Text="Не считано";						
								считатьToolStripMenuItem.Checked=false;
								toolStripButton2.Image=Image.FromFile("Resourses\\Start.bmp");
								return;
							}
						}					
					}
				}
				// Reached after a start, an advance, or a retry, so the same group may be asked
				// several times in a row.
				MassRS[Tabs][CurReadO].ChannelNumber=F2.MassProtBase[MassProt[Tabs]].Channel;
				byte[] ch=MassRS[Tabs][CurReadO].GetPacketForRead();
				if(ch!=null)
				{
					F4_TestWindow.richTextBox1.AppendText("-------------Запрос--------------------\n");
					F2.MassProtBase[MassProt[Tabs]].serialPort.Write(ch,0,MassRS[Tabs][CurReadO].LengthOfRead);							
					for(int i=0;i<ch.Length;i++)
					{
						F4_TestWindow.richTextBox1.AppendText(">> "+ch[i].ToString("X2")+"\n");
					}
					this.toolStripStatusLabel5.Text="Запрос";
					F4_TestWindow.richTextBox1.AppendText("-------------Ответ--------------------\n");
					Counter=0;
				}
				else
				{
					// A null packet from a group that cannot read is passed over without a
					// message. The next tick treats it like any other unread group.
					if(MassRS[Tabs][CurReadO].CanRead)
					{
						MessageBox.Show("Некорректный ввод или операция неразрешена!");
					}
				}				
			}	
		}
		/// <summary>
		/// Runs one step of writing the current tab. It is called from WriteQuery and then from
		/// each timer3 tick. Groups that cannot write, or whose packet is null, are passed over;
		/// a group is done when it answers, and given up after Repeat silent ticks.
		/// </summary>
		void SendForWrite()
		{
			// CurWrite is -1 right after WriteQuery. Otherwise it points at the group whose write
			// request went out on the previous tick.
			if(Flag)
			{
				// Result is local to this call. The final status therefore says "Не записано" only
				// when the give-up happens on the same tick that ends the run.
				string Result="Запись завершена";
				if(CurWrite==-1)
				{
					CurWrite=0;
					CurReWrite=0;
					timer3.Enabled=true;
				}
				else if(MassRS[Tabs][CurWrite].IsRead)
				{
					CurWrite++;
					CurReWrite=0;
					toolStripProgressBar1.Value+=1;
				}
				else
				{
					toolStripStatusLabel5.Text="Ответа нет";
					CurReWrite+=1;
					// With Repeat 2, the third silent tick gives up on the group.
					if(CurReWrite>F2.MassProtBase[MassProt[Tabs]].Repeat)
					{
						Result="Не записано";
						CurWrite++;
						CurReWrite=0;
						toolStripProgressBar1.Value+=1;
					}
				}
				byte[] ch=null;
				// Passes over groups with CanWrite false or a null write packet, moving the
				// progress bar for each. It stops at the first group that yields a packet.
				while(CurWrite<MassRS[Tabs].Length)
				{
					if(MassRS[Tabs][CurWrite].CanWrite)
					{
						MassRS[Tabs][CurWrite].ChannelNumber=F2.MassProtBase[MassProt[Tabs]].Channel;
						ch=MassRS[Tabs][CurWrite].GetPacketForWrite();
						if(ch!=null)break;
					}
					CurWrite++;
					CurReWrite=0;
					toolStripProgressBar1.Value+=1;
				}
				// A null packet here means no group remains, so the run ends and the read and auto
				// controls come back.
				if(ch==null)
				{
					timer3.Enabled=false;
					toolStripProgressBar1.Value=toolStripProgressBar1.Maximum;
					toolStripButton1.Enabled=true;
					автоопросToolStripMenuItem.Enabled=true;
					toolStripButton2.Enabled=true;
					считатьToolStripMenuItem.Enabled=true;
					toolStripStatusLabel5.Text=Result;
					записатьToolStripMenuItem.Checked=false;
					toolStripButton3.Image=Image.FromFile("Resourses\\Write.bmp");
					return;
				}
				F4_TestWindow.richTextBox1.AppendText("-------------Запрос--------------------\n");
				F2.MassProtBase[MassProt[Tabs]].serialPort.Write(ch,0,MassRS[Tabs][CurWrite].LengthOfWrite);
				for(int i=0;i<ch.Length;i++)
				{
					F4_TestWindow.richTextBox1.AppendText(">> "+ch[i].ToString("X2")+"\n");
				}
				this.toolStripStatusLabel5.Text="Запрос";
				F4_TestWindow.richTextBox1.AppendText("-------------Ответ--------------------\n");
				Counter=0;
			}
		}
		/// <summary>
		/// Runs on the UI thread for each DataReceived event and drains every byte the port holds.
		/// It picks the target by which job's timer is enabled: auto first (only for tab 0's port,
		/// Fl true), then single read, then write. If none is enabled and the protocol is locked,
		/// the bytes go to the registration check. Exceptions are swallowed and Flag is restored
		/// either way.
		/// </summary>
		void Receive(bool Fl)
		{	
			// Keeps the Send steps idle until the bytes are consumed (see the Flag field).
			Flag=false;
			byte CurByte=0;
			try
			{
				// A port other than tab 0's (Fl false) skips this branch while auto-polling and
				// falls through to the tab-based branches.
				if(timer1.Enabled==true&&Fl==true)//AutoRead
				{
					while(F2.MassProtBase[MassProt[0]].serialPort.BytesToRead>0)
					{
						toolStripStatusLabel5.Text="Ответ";
						Counter+=1;
						CurByte=(byte)F2.MassProtBase[MassProt[0]].serialPort.ReadByte();
						F4_TestWindow.richTextBox1.AppendText("Auto("+CurReadA+")="+CurByte.ToString("X2")+"\n");
						MassRS[0][CurReadA].SetByte(CurByte);						
					}
				}
				else if (timer2.Enabled==true)
				{
					// Marks that the archive group got data, which SendForReadOnce checks before
					// counting a silent tick.
					if(MassRS[Tabs][CurReadO]==PointToDinArhiv)
					{
						PointToDinArhiv.IsGetting=true;
					}
					// Disabling and then re-enabling a Windows Forms timer restarts its interval,
					// so the next read step comes a full Delay after the last byte drained.
					timer2.Enabled=false;
					while(F2.MassProtBase[MassProt[Tabs]].serialPort.BytesToRead>0)
					{
						Flag=false;
						toolStripStatusLabel5.Text="Ответ";
						Counter+=1;
						CurByte=(byte)F2.MassProtBase[MassProt[Tabs]].serialPort.ReadByte();
						F4_TestWindow.richTextBox1.AppendText("Once("+CurReadO+")="+CurByte.ToString("X2")+"\n");
						MassRS[Tabs][CurReadO].SetByte(CurByte);

					}
					timer2.Enabled=true;
				}
				else if(timer3.Enabled==true)//Write
				{
					while(F2.MassProtBase[MassProt[Tabs]].serialPort.BytesToRead>0)
					{
						toolStripStatusLabel5.Text="Ответ";
						Counter+=1;
						CurByte=(byte)F2.MassProtBase[MassProt[Tabs]].serialPort.ReadByte();
						F4_TestWindow.richTextBox1.AppendText("Write("+CurWrite+")="+CurByte.ToString("X2")+"\n");
						MassRS[Tabs][CurWrite].SetByte(CurByte);
					}
				}
				else if(F2.MassProtBase[MassProt[Tabs]].Lock==true)
				{
					// Registration reply for a locked protocol, sent by ConnectTab when Check is
					// true.
					while(F2.MassProtBase[MassProt[Tabs]].serialPort.BytesToRead>0)
					{
						toolStripStatusLabel5.Text="Ответ";
						Counter+=1;
						CurByte=(byte)F2.MassProtBase[MassProt[Tabs]].serialPort.ReadByte();
						F4_TestWindow.richTextBox1.AppendText("Write(Serial)="+CurByte.ToString("X2")+"\n");
						// SetByte returning true is taken as a complete reply. The second value is
						// then checked against F2's list of numbers.
						if(SerialPP.SetByte(CurByte))
						{
							Object[] V=SerialPP.GetValues();
							// A passing number sets isRigth and enables writing. A failing one
							// disables writing and marks the device "Некорректный ПП".
							if(F2.CheckForNum(Convert.ToInt32(V[1])))
							{
								toolStripStatusLabel1.Text=" Подключен к: "+F2.MassProtBase[MassProt[Tabs]].serialPort.PortName;
								toolStripButton3.Enabled=true;
								записатьToolStripMenuItem.Enabled=true;
								isRigth=true;
								
							}
							else
							{
								// The message box appears only when Counter equals
								// SerialPP.Length, so a reply of the expected length that fails
								// the check triggers it once, not once per byte.
								if(Counter==SerialPP.Length)MessageBox.Show("Ваше устройство не зарегистрировано в системе!");
								toolStripStatusLabel1.Text="Некорректный ПП";
								toolStripButton3.Enabled=false;
								записатьToolStripMenuItem.Enabled=false;
							}
							
						}
						else
						{
							if(Counter==SerialPP.Length)MessageBox.Show("Ваше устройство не зарегистрировано в системе!");
						}
						
					}

					
				}
			}
			catch
			{
				// Any exception ends draining for this event; bytes left in the port wait for the
				// next DataReceived.
				Flag=true;
				return;
			}
			Flag=true;

		}
		
		/// <summary>
		/// Opens the given tab's port, clears both buffers and enables the read controls. Opening
		/// throws if the port is already open or held by another SerialPort with the same name,
		/// which is why callers close first; on failure every action control is disabled and false
		/// is returned. With Check on a locked protocol, it marks the tab not connected, sends the
		/// registration query and returns false. Otherwise it enables writing and returns true.
		/// </summary>
		bool ConnectTab(int Tabs,bool Check)
		{	
			// Locks on the SerialPort instance itself, shared with any tab that uses the same
			// protocol entry.
			lock(F2.MassProtBase[MassProt[Tabs]].serialPort)
			{
				try
				{
					F2.MassProtBase[MassProt[Tabs]].serialPort.Open();				
					F2.MassProtBase[MassProt[Tabs]].serialPort.DiscardInBuffer();
					F2.MassProtBase[MassProt[Tabs]].serialPort.DiscardOutBuffer();
				}
				catch
				{
					this.toolStripStatusLabel1.Text="Не подключен!";
					this.toolStripButton1.Enabled=false;
					this.toolStripButton2.Enabled=false;
					this.toolStripButton3.Enabled=false;
					this.автоопросToolStripMenuItem.Enabled=false;
					this.считатьToolStripMenuItem.Enabled=false;
					this.записатьToolStripMenuItem.Enabled=false;
					return false;
				}
				if(F2.MassProtBase[MassProt[Tabs]].serialPort.IsOpen)
				{
					this.toolStripButton1.Enabled=true;
					this.toolStripButton2.Enabled=true;
					this.автоопросToolStripMenuItem.Enabled=true;
					this.считатьToolStripMenuItem.Enabled=true;
					Counter=0;
					// Writing stays disabled until Receive's registration branch accepts the
					// reply.
					if(F2.MassProtBase[MassProt[Tabs]].Lock&&Check)
					{
						this.toolStripStatusLabel1.Text="Не подключен!";
						this.toolStripButton3.Enabled=false;
						isRigth=false;
						записатьToolStripMenuItem.Enabled=false;
						SerialPP.ChannelNumber=F2.MassProtBase[MassProt[Tabs]].Channel;
						byte[] ch=SerialPP.GetPacketForRead();
						if(ch!=null)
						{
							F2.MassProtBase[MassProt[Tabs]].serialPort.Write(ch,0,SerialPP.LengthOfRead);	
							for(int i=0;i<ch.Length;i++)
							{
								F4_TestWindow.richTextBox1.AppendText(">> "+ch[i].ToString("X2")+"\n");
							}						
							this.toolStripStatusLabel5.Text="Запрос";
							F4_TestWindow.richTextBox1.AppendText("-------------Ответ--------------------\n");
							Counter=0;
						}							
					}
					else
					{
						this.toolStripStatusLabel1.Text=" Подключен к: "+F2.MassProtBase[MassProt[Tabs]].serialPort.PortName;
						this.toolStripButton3.Enabled=true;
						записатьToolStripMenuItem.Enabled=true;
						isRigth=true;
						
						return true;
					}
				}
			}
				// Also reached after the registration query is sent, so for a locked tab with
				// Check true the result is false even when the port opened.
				return false;
		}
		/// <summary>
		/// Saves or loads the current tab's values through SvP. The status text moves to
		/// "завершено" even after the error message box.
		/// </summary>
		void SaveCurrTab()
		{
			if (this.saveFileDialog1.ShowDialog() ==System.Windows.Forms.DialogResult.OK)
			{	
				toolStripStatusLabel5.Text="Сохранение данных";
				if(!SvP.SaveTab(ref MassRS,Tabs,saveFileDialog1.FileName))MessageBox.Show("Ошибка!");
				toolStripStatusLabel5.Text="Сохранение завершено";
			}
		}
		void LoadCurrTab()
		{
			if (this.openFileDialog1.ShowDialog() ==System.Windows.Forms.DialogResult.OK)
			{	
				toolStripStatusLabel5.Text="Загрузка данных";
				if(!SvP.LoadTab(ref MassRS,Tabs,openFileDialog1.FileName))MessageBox.Show("Ошибка!");
				toolStripStatusLabel5.Text="Загрузка завершена";
			}
		}
		/// <summary>
		/// Looks up the SPU reference text. With Field below zero it returns what follows '=' on
		/// the "[Команда …" header line. Otherwise it returns the text after '=' on the "{Field}"
		/// line below that header, stopping with "" at the next '[' line. The header match compares
		/// only Command.Length characters starting at index 9, so the first header whose command
		/// begins with the given text is used.
		/// </summary>
		string Find(string Command, int Field)
		{
			string s="";
			if(File.Exists(SvP.ManualSPUPG))
			{
				for(int i=0;i<Lines_ManSPU.Length;i++)
				{
					s=Lines_ManSPU[i];
					if(String.Compare(s,0,"[Команда",0,8)==0&&String.Compare(s,9,Command,0,Command.Length)==0)
					{
						// For a header like "[Команда 40]=Текст" this yields "Текст".
						if(Field<0)return s.Substring(s.IndexOf('=')+1,s.Length-s.IndexOf('=')-1);
						for(int j=i+1;j<Lines_ManSPU.Length;j++)
						{
							s=Lines_ManSPU[j];
							// Parses the number between '{' and '}'; "{3}=Имя" matches Field 3 and
							// returns "Имя".
							if(String.Compare(s,0,"{",0,1)==0&&Field==Convert.ToInt32(s.Substring(1,s.IndexOf('}')-1)))return s.Substring(s.IndexOf('=')+1,s.Length-s.IndexOf('=')-1);
							if(String.Compare(s,0,"[",0,1)==0)return "";
						}
					return "";
					}
				}
			}
			else MessageBox.Show("File no Exists:"+SvP.ManualSPUPG);
			return "";
		}
		
		/// <summary>
		/// Returns the whole line of the 9-byte reference whose number between '{' and '}' equals
		/// N, or "" when no line matches. Lines that do not start with '{' are skipped.
		/// </summary>
		string Find(int N)
		{
			
			if(File.Exists(SvP.ManualPP))
			{
				foreach(string s in Lines_Man9b)
				{
					if(s.IndexOf('{')==0)if(Convert.ToInt32(s.Substring(1,s.IndexOf('}')-1))==N)return s;
				}
			}
			else   MessageBox.Show("File no Exists:"+SvP.ManualPP);
			return "";
		}
		
		/// <summary>
		/// Builds a group for the 9-byte protocol. Each "{n}" settings line becomes its own
		/// RS485_9b object with a label and a TextBox, and all of them share the group box title as
		/// Name. Read and write commands are taken from the reference line for n. "&lt;Колонка&gt;"
		/// starts a new column. Parsing stops at the next line that begins with '[', and the
		/// caller's line index (passed as q) is left on it.
		/// </summary>
		void MakeTFG(ref int q, ref int y,	ref int AmObj,	ref int AmCol,	ref int AmGB, ref GroupBox	GB, ref string Temp)
		{				
			int n;
			char T=' ';
			string s;
			RS485[] MassTemp=null;
			
			// LoadSettings has already reserved slot AmObj for this group. Stepping back one lets
			// the first parameter reuse that slot and later ones grow the row.
			AmObj=AmObj-1;
			GB.Text=Temp;
			while(q<Lines_Settings.Length&&(String.Compare(Lines_Settings[q],0,"[",0,1)!=0))
			{						
				s=Lines_Settings[q];
				q++;
				if(s!=""&&String.Compare(s,0,"{",0,1)==0)
				{
					// The row is grown by one and copied each time a parameter needs a slot past
					// its end.
					if(AmObj+1<MassRS[Tabs].Length)AmObj=AmObj+1;
					else
					{
						AmObj=AmObj+1;
						MassTemp=MassRS[Tabs];
						MassRS[Tabs]=new RS485[AmObj+1];
						for(int o=0;o<AmObj;o++)
						{
							MassRS[Tabs][o]=MassTemp[o];
						}
					}
					MassRS[Tabs][AmObj]=new RS485_9b();
					MassRS[Tabs][AmObj].CanWrite=false;
					MassRS[Tabs][AmObj].Name=GB.Text;
					// A number that does not parse, exceeds 122, or has no reference line stops
					// the group with "Error!". The parameters added before it stay.
					try{n=Convert.ToInt32(s.Substring(1,s.IndexOf('}')-1));}
					catch{MessageBox.Show("Error!"); return;}
					if(n>122){MessageBox.Show("Error!"); return;}
					int pos = s.IndexOf('|');
					string CurStr=Find(n);
					if(CurStr=="")	{ MessageBox.Show("Error!"); return;}
					byte q1=0,w=0;
					// The digit before '|' in the settings line enables reading, and the digit
					// after it enables writing. When enabled, the command is parsed as hex from
					// the two characters before the reference line's '|', or from the two starting
					// three characters after it. A flag of 0 leaves the command byte 0.
					if(Convert.ToByte(s.Substring(pos-1,1))==0)q1=0;
					else{byte.TryParse(CurStr.Substring(CurStr.IndexOf('|')-2,2),System.Globalization.NumberStyles.HexNumber, null, out q1);
						MassRS[Tabs][AmObj].CommandForRead=q1;
						}
					if(Convert.ToByte(s.Substring(pos+1,1))==0)w=0;
					else{byte.TryParse(CurStr.Substring(CurStr.IndexOf('|')+3,2),System.Globalization.NumberStyles.HexNumber, null, out w);
						MassRS[Tabs][AmObj].CommandForWrite=w;
					}					
					// The character after '*' in the reference line is passed to SetTable as the
					// value type, with 'M' when none can be read.
					try{T=Convert.ToChar(CurStr.Substring(CurStr.IndexOf('*')+1,1));}catch{T='M';}
					// The label text is everything after the first double quote, with a closing
					// quote removed. Because Temp is passed by ref, the caller's group key is
					// overwritten too.
					Label CurLab = new Label();CurLab.Width=80;Temp=CurStr.Substring(CurStr.IndexOf('"')+1, CurStr.Length-CurStr.IndexOf('"')-1);
					if(Temp.Length>0&&Temp[Temp.Length-1]=='"')Temp=Temp.Substring(0,Temp.Length-1);
					if(SvP.ShowCommands)Temp=Temp+" ("+n+")";
					// Layout: rows are 30 pixels apart and columns 210 wide. Labels sit at 5 and
					// text boxes at 90 inside their column. The group box and the form grow to fit
					// the lowest row plus MinHeight.
					CurLab.Text = Temp+":";CurLab.Parent=GB;CurLab.Top=y;CurLab.Left=5+AmCol*210;
					TextBox CurTxT = new TextBox();CurTxT.Parent=GB;CurTxT.Top=y;CurTxT.Left=90+AmCol*210;
					y=y+30;
					if(GB.Height<y)GB.Height=y;
					if(F1.Height<MinHeight+y)F1.Height=MinHeight+y;
					MassRS[Tabs][AmObj].SetTable(0,q1,w,Temp,ref CurTxT,ref CurTxT,T);	
				}	
				else
				if(s!=""&&String.Compare(s,0,"<Колонка>",0,9)==0)
				{
					//Next column
					AmCol=AmCol+1;
					// Widens the box to the new column count. For example, the second column
					// (AmCol 1) gives 410. AmGB is counted up too, so later group boxes start
					// further right. The form width follows 25+(AmGB+1)*210-10, so AmGB 1 needs
					// 425.
					GB.Width=(AmCol+1)*210-10;
					AmGB=AmGB+1;
					y=15;
					if(F1.Width<25+(AmGB+1)*210-10)F1.Width=25+(AmGB+1)*210-10;	
				}
							
			}		
		}	
		
		/// <summary>
		/// Fills the group object already created for this "[Группа" section. Each "{n}" line binds
		/// parameter n, which must be below the group's Count, to a label taken from Find(Temp, n)
		/// and a TextBox, with read and write flags from the digits around '|'. Unlike MakeTFG, it
		/// adds no objects and leaves AmObj as it is.
		/// </summary>
		void MakeSPUPG(ref int q, ref int y,	ref int AmObj,	ref int AmCol,	ref int AmGB, ref GroupBox	GB, ref string Temp)
		{
			int n;
			string s;
			
			// With the expert option on, the group's read command is shown in its title.
			if(SvP.ShowCommands)GB.Text=GB.Text+" ("+MassRS[Tabs][AmObj].CommandForRead+")";
			while(q<Lines_Settings.Length&&(String.Compare(Lines_Settings[q],0,"[",0,1)!=0))
			{							
				s=Lines_Settings[q];
				q++;
				if(s!=""&&String.Compare(s,0,"{",0,1)==0)//если параметр, то добавляем RS
				{
					try{n=Convert.ToInt32(s.Substring(1,s.IndexOf('}')-1));}
					catch{MessageBox.Show("Error in converting number!"); return;}
					// An out-of-range number stops parsing of this group and names the group and
					// number.
					if(n>=(MassRS[Tabs][AmObj].Count)){MessageBox.Show("Error in number: "+GB.Text+":"+n); return;}
					if(n<(MassRS[Tabs][AmObj].Count))
					{
						if(Find(Temp,n)==""){MessageBox.Show("Error! Missing number!"); return;}				
							
						int pos=0;
						pos=s.IndexOf('|');

						byte q1=Convert.ToByte(s.Substring(pos-1,1));
						byte w=Convert.ToByte(s.Substring(pos+1,1));
																								
						Label CurLab = new Label();CurLab.Width=80;CurLab.Text = Find(Temp,n)+":";CurLab.Parent=GB;CurLab.Top=y;CurLab.Left=5+AmCol*210;
						TextBox CurTxT = new TextBox();CurTxT.Parent=GB;CurTxT.Top=y;CurTxT.Left=90+AmCol*210;
						y=y+30;
						// Parameter 1 of groups with read command 0x2A or 0x29 opens the date
						// picker on click. Parameter 2 of 0x2D asks to set the clock.
						if(MassRS[Tabs][AmObj].CommandForRead==0x2A||MassRS[Tabs][AmObj].CommandForRead==0x29)
						{
							if(n==1)
							{
								CurTxT.MouseClick+=new MouseEventHandler(Tx_MouseClick);
							}
						}
						if(MassRS[Tabs][AmObj].CommandForRead==0x2D)
						{
							if(n==2)
							{
								CurTxT.MouseClick+=new MouseEventHandler(Tx_MouseClickClock);
							}
						}
						if(GB.Height<y)GB.Height=y;
						if(F1.Height<MinHeight+y)F1.Height=MinHeight+y;
						// The same TextBox is passed for both text-box arguments of SetTable.
						MassRS[Tabs][AmObj].SetTable(n,q1,w,Find(Temp, n),ref CurTxT,ref CurTxT,' ');	
					}					
				}
				else
				if(s!=""&&String.Compare(s,0,"<Колонка>",0,9)==0)
				{
					//Следующая колонка
					AmCol=AmCol+1;
					GB.Width=(AmCol+1)*210-10;
					AmGB=AmGB+1;
					y=15;
					if(F1.Width<25+(AmGB+1)*210-10)F1.Width=25+(AmGB+1)*210-10;	
				}					
			}
			// q is left on the '[' line so that the caller's loop reads that section header next.
		}
		/// <summary>
		/// Shows Form5 modally and, if it reports Flag, gives the picked date to the day-values,
		/// day-sums and month-values groups. All three must have been created by LoadSettings.
		/// </summary>
		public void Tx_MouseClick(object sender, MouseEventArgs e)
		{	
			F5=new Form5();
			F5.ShowDialog();
			if(F5.Flag)
			{
				PointToValuesForDay.SetTime=F5.monthCalendar1.SelectionStart;
				PointToSummForDay.SetTime=F5.monthCalendar1.SelectionStart;
				PointToValuesForMonth.SetTime=F5.monthCalendar1.SelectionStart;
			}
		}
		/// <summary>
		/// On OK, the clock-setup group's SetTime is set to the PC's current time.
		/// </summary>
		public void Tx_MouseClickClock(object sender, MouseEventArgs e)
		{
			DialogResult Res=MessageBox.Show("Установить текущее время?","Текущее время?",MessageBoxButtons.OKCancel);
			if(Res==DialogResult.OK)PointToSetupClock.SetTime=DateTime.Now;
		}

		/// <summary>
		/// Parses the settings text line by line into tabs and groups. "[Название]=" sets the
		/// window title. "[Закладка Имя]=k" adds a tab titled "Имя" bound to protocol k, unless
		/// that protocol is inactive, in which case its groups are skipped. "[Группа key]" adds a
		/// group box and creates a group object chosen by key. On a bad protocol number or an empty
		/// key it returns at once, before Tabs is reset to 0. If the file is missing, MassRS stays
		/// null.
		/// </summary>
		public void LoadSettings()
		{
			MassProt=new int[0];
			Tabs=-1;
			
			// The text is taken from the Form4 windows filled in the constructor, so the settings
			// and reference files are read there, not here.
			Lines_Settings=F4_Settings.richTextBox1.Lines;
			Lines_ManSPU=F4_ManSPU.richTextBox1.Lines;
			Lines_Man9b=F4_Man9b.richTextBox1.Lines;
			
			string s, s1;
			int q;
			int AmObj=0, AmGB=0,AmCol=0;
			// This local Flag is separate from the field. It is false while the groups of a
			// skipped (inactive) tab are being read.
			bool Flag=true;
			RS485[][] MassTemp1=null;
			RS485[] MassTemp=null;			

			Tabs=-1;
			if(File.Exists(SvP.SettingsPath))
			{
				
			int[] MassProtTemp;
			int n=0;
			while(n<Lines_Settings.Length)
			{
				s=Lines_Settings[n];
				n++;
				// Substring(11) takes everything after "[Название]=".
				if(String.Compare(s,0,"[Название]=",0,10)==0)
				{
					SvP.Name=s.Substring(11);
				}
				//если задано имя закладки (вкладки), добавляем ее
				if(String.Compare(s,0,"[Закладка",0,8)==0)
				{
					// The protocol index is the number after '=' and must address an existing
					// F2.MassProtBase entry.
					q=s.IndexOf('=');
					try{q=Convert.ToInt32(s.Substring(q+1,s.Length-q-1));}
					catch{MessageBox.Show("Error in protocol!");return;}
					if(q>=F2.MassProtBase.Length||q<0){MessageBox.Show("Error in protocol!");return;}
					if(F2.MassProtBase[q].Activity==false)
					{
						Flag=false;
						continue;
					}
					Flag=true;
					// Appends the protocol index to MassProt, so MassProt[t] always belongs to tab
					// t.
					MassProtTemp=MassProt;
					MassProt=new int[MassProtTemp.Length+1];
					for(int j=0;j<MassProtTemp.Length;j++)
					{
						MassProt[j]=MassProtTemp[j];
					}
					MassProt[MassProt.Length-1]=q;
					// -1 so the first group line of the tab gets box and object index 0.
					AmGB=-1;
					AmObj=-1;						
					Tabs=Tabs+1;	
					tabControl1.TabPages.Add(new TabPage());
					tabControl1.TabPages[Tabs].UseVisualStyleBackColor=true;
					// Characters from index 10 up to ']' form the title, so "[Закладка Имя]=1"
					// gives "Имя".
					tabControl1.TabPages[Tabs].Text=s.Substring(10,s.IndexOf(']')-10);
					tabControl1.TabPages[Tabs].Click+=new EventHandler(TabPage_Click);
					// The outer array grows by one row. The new row stays null until the tab's
					// first group.
					MassTemp1=MassRS;
					MassRS=new RS485[Tabs+1][];		
					for(int j=0;j<Tabs;j++)
					{
						MassRS[j]=MassTemp1[j];
					}	
					if(SvP.ShowCommands)
					{
						tabControl1.TabPages[Tabs].Text=tabControl1.TabPages[Tabs].Text+" ("+F2.MassProtBase[q].Name+")";
					}
				}

				// Groups count only after at least one tab exists (MassRS not null) and while the
				// current tab's protocol is active.
				if (String.Compare(s,0,"[Группа",0,7) == 0&&MassRS!=null&&Flag==true)//если есть группа, то добавляем ее в закладку (вкладку) 
				{ 
					AmGB++;
					AmObj++;
					int y=15;
					AmCol=0;	
					// Each box starts at a 210-pixel step to the right of the previous one.
					GroupBox CurGB = new GroupBox(); CurGB.Top = 5; CurGB.Left = 5 + AmGB * 210; 					
					// The key runs from index 8 up to ']', so "[Группа 40]" gives "40". It is used
					// both for the reference lookup and for the switch.
					s1=s.Substring(8,s.IndexOf(']')-8);
					if(s1==""){MessageBox.Show("Error! Not found symbol!"); return;}
					CurGB.Text = Find(s1,-1);CurGB.Width = 200;	CurGB.Height = 30;CurGB.Parent = F1.tabControl1.TabPages[Tabs];
					if(F1.Width<25+(AmGB+1)*210-10)F1.Width=25+(AmGB+1)*210-10;	
					// Grows the tab's row by one slot and copies the existing groups.
					MassTemp=MassRS[Tabs];
					MassRS[Tabs]=new RS485[AmObj+1];
					for(int j=0;j<AmObj;j++)
					{
						MassRS[Tabs][j]=MassTemp[j];
					}
					// The key picks the RS485 subclass, with _L and _T variants for some keys. A
					// few keys also store the object in a PointTo field for later calls. Any other
					// key is taken as a 9-byte protocol group and handled by MakeTFG.
					switch(s1)
					{
						case "0x01":
							MassRS[Tabs][AmObj]=new RS485_GFG_Mgn_Old();
							MassRS[Tabs][AmObj].CanWrite=false;
							MassRS[Tabs][AmObj].Name=Find(s1,-1);							
						break;
						case "1":
							MassRS[Tabs][AmObj]=new RS485_Mgn_Old();
							MassRS[Tabs][AmObj].CanWrite=false;
							MassRS[Tabs][AmObj].Name=Find(s1,-1);
						break;
						case "1_L":
						    MassRS[Tabs][AmObj]=new RS485_Mgn_Old();
							MassRS[Tabs][AmObj].CanWrite=false;
							MassRS[Tabs][AmObj].Name=Find(s1,-1);
						break;
						case "1_T":
						    MassRS[Tabs][AmObj]=new RS485_Mgn_Old();
							MassRS[Tabs][AmObj].CanWrite=false;
							MassRS[Tabs][AmObj].Name=Find(s1,-1);
						break;
						case "2":
							MassRS[Tabs][AmObj]=new RS485_Mgn_Short();
							MassRS[Tabs][AmObj].CanWrite=false;
							MassRS[Tabs][AmObj].Name=Find(s1,-1);
						break;
						case "7":
							MassRS[Tabs][AmObj]=new RS485_Etalon();
							MassRS[Tabs][AmObj].CanWrite=false;
							MassRS[Tabs][AmObj].Name=Find(s1,-1);
						break;
						case "0xB":
							MassRS[Tabs][AmObj]=new RS485_GFG_Davlenie();
							MassRS[Tabs][AmObj].CanWrite=false;
							MassRS[Tabs][AmObj].Name=Find(s1,-1);
						break;
						case "9":
							MassRS[Tabs][AmObj]=new RS485_Gran_Diapason();
							MassRS[Tabs][AmObj].CanWrite=false;
							MassRS[Tabs][AmObj].Name=Find(s1,-1);
						break;
						case "11":
							MassRS[Tabs][AmObj]=new RS485_Davlenie();
							MassRS[Tabs][AmObj].CanWrite=false;
							MassRS[Tabs][AmObj].Name=Find(s1,-1);
						break;
					    case "11_L":
							MassRS[Tabs][AmObj]=new RS485_Davlenie();
							MassRS[Tabs][AmObj].CanWrite=false;
							MassRS[Tabs][AmObj].Name=Find(s1,-1);
						break;
					    case "11_T":
							MassRS[Tabs][AmObj]=new RS485_Davlenie();
							MassRS[Tabs][AmObj].CanWrite=false;
							MassRS[Tabs][AmObj].Name=Find(s1,-1);
						break;
						case "21":
							MassRS[Tabs][AmObj]=new RS485_Koef_Approx916();
							MassRS[Tabs][AmObj].CanWrite=false;
							MassRS[Tabs][AmObj].Name=Find(s1,-1);
						break;
						case "23":
							MassRS[Tabs][AmObj]=new RS485_Popravki();
							MassRS[Tabs][AmObj].CanWrite=false;
							MassRS[Tabs][AmObj].Name=Find(s1,-1);
						break;
						case "25":
							MassRS[Tabs][AmObj]=new RS485_Diapasony();
							MassRS[Tabs][AmObj].CanWrite=false;
							MassRS[Tabs][AmObj].Name=Find(s1,-1);
						break;
						case "27":
							MassRS[Tabs][AmObj]=new RS485_Sostav_Gaza();
							MassRS[Tabs][AmObj].CanWrite=false;
							MassRS[Tabs][AmObj].Name=Find(s1,-1);
						break;
						case "29":
							MassRS[Tabs][AmObj]=new RS485_Diametr_Truby();
							MassRS[Tabs][AmObj].CanWrite=false;
							MassRS[Tabs][AmObj].Name=Find(s1,-1);
						break;
					    case "29_L":
							MassRS[Tabs][AmObj]=new RS485_Diametr_Truby();
							MassRS[Tabs][AmObj].CanWrite=false;
							MassRS[Tabs][AmObj].Name=Find(s1,-1);
						break;
						case "0x1F":
							MassRS[Tabs][AmObj]=new RS485_GFG_Ser_Numb();
							MassRS[Tabs][AmObj].CanWrite=false;
							MassRS[Tabs][AmObj].Name=Find(s1,-1);
						break;
						case "31":
							MassRS[Tabs][AmObj]=new RS485_5b();
							MassRS[Tabs][AmObj].CanWrite=false;
							MassRS[Tabs][AmObj].Name=Find(s1,-1);
						break;
						case "0x25":
							MassRS[Tabs][AmObj]=new RS485_GFG_Date_Proizv();
							MassRS[Tabs][AmObj].CanWrite=false;
							MassRS[Tabs][AmObj].Name=Find(s1,-1);
						break;
						case "37":
							MassRS[Tabs][AmObj]=new RS485_5b_2();
							MassRS[Tabs][AmObj].CanWrite=false;
							MassRS[Tabs][AmObj].Name=Find(s1,-1);
						break;
						case "40":
							MassRS[Tabs][AmObj]=new RS485_CurValues();
							MassRS[Tabs][AmObj].CanWrite=false;
							MassRS[Tabs][AmObj].Name=Find(s1,-1);
						break;
					    case "40_L":
							MassRS[Tabs][AmObj]=new RS485_CurValues();
							MassRS[Tabs][AmObj].CanWrite=false;
							MassRS[Tabs][AmObj].Name=Find(s1,-1);
						break;
					    case "40_T":
							MassRS[Tabs][AmObj]=new RS485_CurValues();
							MassRS[Tabs][AmObj].CanWrite=false;
							MassRS[Tabs][AmObj].Name=Find(s1,-1);
						break;
						 case "0x29":
						     
							MassRS[Tabs][AmObj]=new RS485_Values_for_Month();
							MassRS[Tabs][AmObj].CanWrite=false;
							MassRS[Tabs][AmObj].Name=Find(s1,-1);
							PointToValuesForMonth=(RS485_Values_for_Month)MassRS[Tabs][AmObj];							
						break;
					    case "0x29_L":
						     
							MassRS[Tabs][AmObj]=new RS485_L_Values_for_Month();
							MassRS[Tabs][AmObj].CanWrite=false;
							MassRS[Tabs][AmObj].Name=Find(s1,-1);
						    PointToValuesForMonth=(RS485_L_Values_for_Month)MassRS[Tabs][AmObj];							
						break;
					    case "0x29_T":
						     
							MassRS[Tabs][AmObj]=new RS485_T_Values_for_Month();
							MassRS[Tabs][AmObj].CanWrite=false;
							MassRS[Tabs][AmObj].Name=Find(s1,-1);
							PointToValuesForMonth=(RS485_T_Values_for_Month)MassRS[Tabs][AmObj];
						break;
						case "41":
							MassRS[Tabs][AmObj]=new RS485_Summ_for_Day();
							MassRS[Tabs][AmObj].CanWrite=false;
							MassRS[Tabs][AmObj].Name=Find(s1,-1);
							PointToSummForDay=(RS485_Summ_for_Day)MassRS[Tabs][AmObj];
						break;
						case "41_L":
							MassRS[Tabs][AmObj]=new RS485_Summ_for_Day();
							MassRS[Tabs][AmObj].CanWrite=false;
							MassRS[Tabs][AmObj].Name=Find(s1,-1);
							PointToSummForDay=(RS485_Summ_for_Day)MassRS[Tabs][AmObj];
						break;
						case "41_T":
							MassRS[Tabs][AmObj]=new RS485_Summ_for_Day();
							MassRS[Tabs][AmObj].CanWrite=false;
							MassRS[Tabs][AmObj].Name=Find(s1,-1);
							PointToSummForDay=(RS485_Summ_for_Day)MassRS[Tabs][AmObj];
						break;
						case "42":
							MassRS[Tabs][AmObj]=new RS485_Values_for_Day();
							MassRS[Tabs][AmObj].CanWrite=false;
							MassRS[Tabs][AmObj].Name=Find(s1,-1);
							PointToValuesForDay=(RS485_Values_for_Day)MassRS[Tabs][AmObj];
						break;
					    case "42_L":
							MassRS[Tabs][AmObj]=new RS485_L_Values_for_Day();
							MassRS[Tabs][AmObj].CanWrite=false;
							MassRS[Tabs][AmObj].Name=Find(s1,-1);
							PointToValuesForDay=(RS485_L_Values_for_Day)MassRS[Tabs][AmObj];
						break;
					    case "42_T":
							MassRS[Tabs][AmObj]=new RS485_T_Values_for_Day();
							MassRS[Tabs][AmObj].CanWrite=false;
							MassRS[Tabs][AmObj].Name=Find(s1,-1);
							PointToValuesForDay=(RS485_T_Values_for_Day)MassRS[Tabs][AmObj];
						break;
						case "44":
							MassRS[Tabs][AmObj]=new RS485_Telemetr_Sostav();
							MassRS[Tabs][AmObj].CanWrite=false;
							MassRS[Tabs][AmObj].Name=Find(s1,-1);
						break;
						case "45":
							MassRS[Tabs][AmObj]=new RS485_Setup_clock();
							MassRS[Tabs][AmObj].CanWrite=false;
							MassRS[Tabs][AmObj].Name=Find(s1,-1);
							PointToSetupClock=(RS485_Setup_clock)MassRS[Tabs][AmObj];
						break;
						case "47":
							MassRS[Tabs][AmObj]=new RS485_Din_Davlenie();
							MassRS[Tabs][AmObj].CanWrite=false;
							MassRS[Tabs][AmObj].Name=Find(s1,-1);
						break;
						case "49":
							MassRS[Tabs][AmObj]=new RS485_Din_Diap();
							MassRS[Tabs][AmObj].CanWrite=false;
							MassRS[Tabs][AmObj].Name=Find(s1,-1);
						break;
						case "51":
							MassRS[Tabs][AmObj]=new RS485_Din_Sostav();
							MassRS[Tabs][AmObj].CanWrite=false;
							MassRS[Tabs][AmObj].Name=Find(s1,-1);
						break;
						case "54":
							MassRS[Tabs][AmObj]=new RS485_Din_Diametr();
							MassRS[Tabs][AmObj].CanWrite=false;
							MassRS[Tabs][AmObj].Name=Find(s1,-1);
						break;						
						case "56":
							MassRS[Tabs][AmObj]=new RS485_Din_Zhurnal();
							MassRS[Tabs][AmObj].CanWrite=false;
							MassRS[Tabs][AmObj].Name=Find(s1,-1);
							PointToDinZhurnal=(RS485_Din_Zhurnal)MassRS[Tabs][AmObj];
						break;
						case "57":
							MassRS[Tabs][AmObj]=new RS485_Din_Arhiv();
							MassRS[Tabs][AmObj].CanWrite=false;
							MassRS[Tabs][AmObj].Name=Find(s1,-1);
							PointToDinArhiv=(RS485_Din_Arhiv)MassRS[Tabs][AmObj];
						break;
						case "101":
							MassRS[Tabs][AmObj]=new RS485_Mgn_New();
							MassRS[Tabs][AmObj].CanWrite=false;
							MassRS[Tabs][AmObj].Name=Find(s1,-1);
						break;
						// continue skips MakeSPUPG, since MakeTFG has already consumed the group's
						// lines.
						default: MakeTFG(ref n ,ref y,ref AmObj,ref AmCol,ref AmGB,ref CurGB, ref s1);continue;
					}
					// n is passed by ref, so the group's parameter lines are used up here and the
					// loop resumes at the next section header.
					MakeSPUPG(ref n ,ref y,ref AmObj,ref AmCol,ref AmGB,ref CurGB, ref s1);
					
				}
				
			}
		}
			
			else MessageBox.Show("File no Exists:"+SvP.SettingsPath);
			// Every path that reaches here starts on tab 0, including the missing-file path.
			Tabs=0;
}
		/// <summary>
		/// Clicking a tab page marks all its groups active again.
		/// </summary>
		private void TabPage_Click(object sender, EventArgs e)
		{
			for(int j=0;j<MassRS[Tabs].Length;j++)MassRS[Tabs][j].SetAllActive();
		}

		/// <summary>
		/// Toggles auto-polling of tab 0. Starting it closes the current tab's port when it shares
		/// tab 0's port name and opens tab 0's port without the registry check. Stopping it
		/// reconnects the current tab, with the check, when it shares tab 0's port name.
		/// </summary>
		void AutoQuery(object sender, System.EventArgs e)
		{
			// Stop branch: timer1 off, read controls back, write controls back only if isRigth,
			// and tab 0's port closed.
			if(timer1.Enabled==true)
			{					
				this.timer1.Enabled=false;
				this.toolStripButton2.Enabled = true;
				считатьToolStripMenuItem.Enabled = true;
				if(isRigth)
				{
					this.toolStripButton3.Enabled = true;
					записатьToolStripMenuItem.Enabled=true;
				}
				this.toolStripStatusLabel5.Text="Автоопрос остановлен";
				this.автоопросToolStripMenuItem.Checked=false;
				this.toolStripButton1.Image=Image.FromFile("Resourses\\Start.bmp");
				F2.MassProtBase[MassProt[0]].serialPort.Close();
				if(F2.MassProtBase[MassProt[Tabs]].serialPort.PortName==F2.MassProtBase[MassProt[0]].serialPort.PortName)
				{
					ConnectTab(Tabs,true);
				}
			}
			else
			{
				// Read-once is disabled up front. If the current tab uses a different port name,
				// ConnectTab(0, …) re-enables it below, and the check at the same-name test turns
				// it off again when the names match.
				this.toolStripButton2.Enabled=false;
				считатьToolStripMenuItem.Enabled=false;
				if(F2.MassProtBase[MassProt[Tabs]].serialPort.PortName==F2.MassProtBase[MassProt[0]].serialPort.PortName)F2.MassProtBase[MassProt[Tabs]].serialPort.Close();

				// A Delay of zero or less cancels the start.
				if(F2.MassProtBase[MassProt[0]].Delay>0)this.timer1.Interval=F2.MassProtBase[MassProt[0]].Delay;
				else{MessageBox.Show("Error in timer delay");toolStripButton2.Enabled=true;считатьToolStripMenuItem.Enabled=true;return;}
				// Check false skips the registration query, so tab 0 opens for polling even on a
				// locked protocol.
				if(!ConnectTab(0,false))
				{
					MessageBox.Show("Error on Open Port!");toolStripButton2.Enabled=true;считатьToolStripMenuItem.Enabled=true;
				}
				else
				{
					// The first SendForReadAuto sees -1, resets the groups and enables timer1.
					CurReadA=-1;
					if(F2.MassProtBase[MassProt[Tabs]].serialPort.PortName.Equals(F2.MassProtBase[MassProt[0]].serialPort.PortName))
					{
						this.toolStripButton2.Enabled=false;
						считатьToolStripMenuItem.Enabled=false;
					}
					F4_TestWindow.richTextBox1.Clear();
					Counter=0;
					SummTime=0;			
					this.toolStripButton3.Enabled = false;
					записатьToolStripMenuItem.Enabled=false;
					this.toolStripStatusLabel5.Text="Автоопрос начат";
					this.toolStripButton1.Image=Image.FromFile("Resourses\\Stop.bmp");
					this.автоопросToolStripMenuItem.Checked=true;
					SendForReadAuto();
				} 
				
			}            
		}
		/// <summary>
		/// Toggles the single read of the current tab, using the menu item's check mark as the
		/// state. Starting it disables auto-polling when the tab shares tab 0's port name, requires
		/// a positive Delay, and sends the first request at once. It does not open the port;
		/// ConnectTab is expected to have done that on start or on tab change.
		/// </summary>
		void OnceQuery(object sender,System.EventArgs e)
		{
			if(считатьToolStripMenuItem.Checked)
			{					
				this.timer2.Enabled=false;
				this.toolStripButton1.Enabled = true;
				автоопросToolStripMenuItem.Enabled=true;
				if(isRigth)
				{
					this.toolStripButton3.Enabled = true;
					записатьToolStripMenuItem.Enabled=true;
				}
				this.toolStripStatusLabel5.Text="Считывание остановлено";
				this.считатьToolStripMenuItem.Checked=false;
				this.toolStripButton2.Image=Image.FromFile("Resourses\\Start.bmp");
			}
			else
			{
				if(F2.MassProtBase[MassProt[Tabs]].serialPort.PortName.Equals(F2.MassProtBase[MassProt[0]].serialPort.PortName))
				{
				this.toolStripButton1.Enabled=false;
				автоопросToolStripMenuItem.Enabled=false;
				}
				if(F2.MassProtBase[MassProt[Tabs]].Delay>0)this.timer2.Interval=F2.MassProtBase[MassProt[Tabs]].Delay;
				else{MessageBox.Show("Error in timer delay");return;}
				
				F4_TestWindow.richTextBox1.Clear();
				Counter=0;	
				// Resets the multi-request groups so a new read starts from their first part.
				if(PointToValuesForMonth!=null)PointToValuesForMonth.RestartCount();
				if(PointToValuesForDay!=null)PointToValuesForDay.RestartCount();
				if(PointToDinArhiv!=null)PointToDinArhiv.RestartCount();
				if(PointTo9BReport!=null)PointTo9BReport.RestartCount();
				if(PointToDinZhurnal!=null)PointToDinZhurnal.RestartCount();
	
				this.toolStripButton3.Enabled = false;				
				записатьToolStripMenuItem.Enabled=false;
				this.toolStripStatusLabel5.Text="Считывание начато";
				// SendForReadOnce sees -1, resets the tab's groups and enables timer2.
				CurReadO=-1;
				CurReRead=0;
				toolStripProgressBar1.Value=0;
				this.toolStripButton2.Image=Image.FromFile("Resourses\\Stop.bmp");
				this.считатьToolStripMenuItem.Checked=true;
				SendForReadOnce();
			} 
		}
		/// <summary>
		/// Toggles writing of the current tab, driven by timer3 at the protocol's Delay.
		/// </summary>
		void WriteQuery(object sender,System.EventArgs e)
		{
			if(записатьToolStripMenuItem.Checked)
			{
				this.timer3.Enabled=false;
				this.toolStripButton1.Enabled = true;
				автоопросToolStripMenuItem.Enabled=true;
				this.toolStripButton2.Enabled = true;
				считатьToolStripMenuItem.Enabled=true;
				this.toolStripStatusLabel5.Text="Запись остановлена";
				this.записатьToolStripMenuItem.Checked=false;
				this.toolStripButton3.Image=Image.FromFile("Resourses\\Write.bmp");
			}
			else
			{
				// Delay must be positive; the write interval comes from the current tab's
				// protocol.
				if(F2.MassProtBase[MassProt[Tabs]].Delay>0)this.timer3.Interval=F2.MassProtBase[MassProt[Tabs]].Delay;
				else{MessageBox.Show("Error in timer delay");return;}

				F4_TestWindow.richTextBox1.Clear();
				Counter=0;
				this.toolStripButton1.Enabled=false;
				автоопросToolStripMenuItem.Enabled=false;
				this.toolStripButton2.Enabled=false;
				считатьToolStripMenuItem.Enabled=false;
				this.toolStripStatusLabel5.Text="Запись начата";
				// -1 makes SendForWrite enable timer3 and send the first writable group at once.
				CurWrite=-1;
				CurReWrite=0;
				toolStripProgressBar1.Value=0;
				this.toolStripButton3.Image=Image.FromFile("Resourses\\Stop.bmp");
				this.записатьToolStripMenuItem.Checked=true;
				SendForWrite();
			}
		}
		/// <summary>
		/// Runs once the form is shown and LoadSettings has finished. It expects at least one tab,
		/// since MassProt[Tabs] is read right away.
		/// </summary>
		void Form1_Shown_1(object sender, System.EventArgs e)
		{
			this.Text=SvP.Name;
			Counter=0;
			// Unlocked protocols may write from the start. Locked ones wait for the registration
			// reply.
			isRigth=!F2.MassProtBase[MassProt[Tabs]].Lock;
			F2.ShowPref=SvP.ShowPref;
			// ShowPref controls the settings menu and unlock item; ShowCommands controls the
			// expert items. Both take effect only here, which is why their toggles ask for a
			// restart.
			toolStripMenuItem2.Visible=SvP.ShowPref;
			показыватьНастройкиToolStripMenuItem.Checked=SvP.ShowPref;
			сПУTFGToolStripMenuItem.Enabled=SvP.ShowPref;
			разблокироватьToolStripMenuItem.Visible=SvP.ShowPref;
			toolStripSeparator10.Visible=SvP.ShowPref;
			
			toolStripMenuItem3.Checked  =SvP.ShowCommands;
			testWindowToolStripMenuItem.Visible=SvP.ShowCommands;
			toolStripMenuItem7.Visible=SvP.ShowCommands;
			выбратьФайлНастроекToolStripMenuItem.Visible=SvP.ShowCommands;
			выбратьСправочникПоППToolStripMenuItem.Visible=SvP.ShowCommands;
			выбратьСправочникПоСПУПГToolStripMenuItem.Visible=SvP.ShowCommands;
		

			// Each report event opens a Form4 on the group's Path.
			if(PointToValuesForDay!=null)PointToValuesForDay.Report+=PointToValuesForDay_Report;
			if(PointToValuesForMonth!=null)PointToValuesForMonth.Report+=PointToValuesForMonth_Report;
			if(PointToDinZhurnal!=null)PointToDinZhurnal.Report+=PointToDinZhurnal_Report;
			if(PointToDinArhiv!=null)PointToDinArhiv.Report+=PointToDinArhiv_Report;
			if(PointTo9BReport!=null)PointTo9BReport.Report+=PointTo9BReport_Report;
			
			if(MassProt!=null)
			{
				for(int i=0;i<MassProt.Length;i++)
				{
					// A 1 ms read timeout and a 100 ms write timeout apply to the port of every
					// tab's protocol.
					F2.MassProtBase[MassProt[i]].serialPort.ReadTimeout = 1;
					F2.MassProtBase[MassProt[i]].serialPort.WriteTimeout = 100;
					// One handler is attached per MassProt entry, so two tabs on the same protocol
					// attach it twice to one port.
					F2.MassProtBase[MassProt[i]].serialPort.DataReceived += new SerialDataReceivedEventHandler(serialPort_DataReceived);
				}
				if(MassRS!=null)
				{					
					// The progress bar counts groups, one step per group.
					toolStripProgressBar1.Maximum=MassRS[Tabs].Length;
					ConnectTab(Tabs,true);
				}
				else
				{
					MessageBox.Show("Error in Settings.ini!");
					toolStripButton1.Enabled=false;
					toolStripButton2.Enabled=false;
					toolStripButton3.Enabled=false;
					toolStripButton4.Enabled=false;
					toolStripButton5.Enabled=false;
				}
			}
			// Setting the text fires toolStripTextBox1_TextChanged, which writes the value back to
			// the current tab's protocol and saves.
			toolStripTextBox1.Text=F2.MassProtBase[MassProt[0]].Channel.ToString();
		}
		/// <summary>
		/// Opens the 9-byte report editable, with its button labelled for printing. The other
		/// report handlers open read-only viewers.
		/// </summary>
		private void PointTo9BReport_Report()
		{
			F4=new Form4();
			F4.Path=PointTo9BReport.Path;
			F4.richTextBox1.ReadOnly=false;
			F4.button1.Text="Печать";
			F4.Show();
		}
		private void PointToValuesForMonth_Report()
		{
			F4=new Form4();			
			F4.Path=PointToValuesForMonth.Path;
			F4.richTextBox1.ReadOnly=true;
			F4.Show();
		}
		private void PointToValuesForDay_Report()
		{
			F4=new Form4();
			F4.Path=PointToValuesForDay.Path;
			F4.richTextBox1.ReadOnly=true;
			F4.Show();
		}
		private void PointToDinZhurnal_Report()
		{
			F4=new Form4();
			F4.Path=PointToDinZhurnal.Path;
			F4.richTextBox1.ReadOnly=true;
			F4.Show();
		}
		private void PointToDinArhiv_Report()
		{
			F4=new Form4();
			F4.Path=PointToDinArhiv.Path;
			F4.richTextBox1.ReadOnly=true;
			F4.Show();
		}
		private void Form1_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{			
		}

		/// <summary>
		/// DataReceived fires on a secondary thread. BeginInvoke queues Receive on the UI thread,
		/// passing true when the event came from tab 0's port.
		/// </summary>
		private void serialPort_DataReceived(object sender, SerialDataReceivedEventArgs args)
			{
				DelegateForReceive Delegate=new DelegateForReceive(Receive);
			if(sender==F2.MassProtBase[MassProt[0]].serialPort)
			{
				BeginInvoke(Delegate, new object[]{true});			
			}
			else
			{
				BeginInvoke(Delegate, new object[]{false});	
			}
			
			}

		/// <summary>
		/// Queues the step behind pending UI messages instead of running it inside the tick. timer2
		/// and timer3 do the same for their steps.
		/// </summary>
		private void timer1_Tick_1(object sender, System.EventArgs e)
			{
				DelegateForTimer NewDelegate=new DelegateForTimer(this.SendForReadAuto);
				BeginInvoke(NewDelegate,new object[]{});
			}

		private void timer2_Tick_1(object sender, System.EventArgs e)
			{
				DelegateForTimer NewDelegate=new DelegateForTimer(this.SendForReadOnce);
				BeginInvoke(NewDelegate,new object[]{});
			}

		private void timer3_Tick_1(object sender, System.EventArgs e)
			{
				DelegateForTimer NewDelegate=new DelegateForTimer(this.SendForWrite);
				BeginInvoke(NewDelegate,new object[]{});
			}

		/// <summary>
		/// Stops any single read or write on the tab being left. Then it closes that tab's port,
		/// unless auto-polling holds it through tab 0's port name, and connects the new tab, unless
		/// its port is held the same way. Tabs changes only at the end, so everything above still
		/// refers to the tab being left.
		/// </summary>
		private void tabControl1_Selected_1(object sender, System.Windows.Forms.TabControlEventArgs e)
		{
			if(считатьToolStripMenuItem.Checked)toolStripButton2_Click_1(sender, e);//Остановка считывания
			if(записатьToolStripMenuItem.Checked)toolStripButton3_Click_1(sender, e);//Остановка записи
			// A tab whose row was never created (no groups) gets its read and write buttons
			// disabled.
			if(MassRS[e.TabPageIndex] != null)
			{
				toolStripProgressBar1.Value = 0;
				toolStripProgressBar1.Maximum = MassRS[e.TabPageIndex].Length;
				if(F2.MassProtBase[MassProt[Tabs]].serialPort.PortName.Equals(F2.MassProtBase[MassProt[0]].serialPort.PortName)  && timer1.Enabled == true)
				{
						this.toolStripStatusLabel1.Text="Не подключен!";
				}
				else
				{
					F2.MassProtBase[MassProt[Tabs]].serialPort.Close();
				}
				// While auto-polling, only tab 0 shows as connected on a shared port name.
				if(F2.MassProtBase[MassProt[e.TabPageIndex]].serialPort.PortName.Equals(F2.MassProtBase[MassProt[0]].serialPort.PortName) && timer1.Enabled == true)
				{
					if(e.TabPageIndex==0)this.toolStripStatusLabel1.Text=" Подключен к: "+F2.MassProtBase[MassProt[0]].serialPort.PortName;
					else this.toolStripStatusLabel1.Text="Не подключен!";
				}
				else
				{
					ConnectTab(e.TabPageIndex,true);
				}
			}
			else
			{
				toolStripButton3.Enabled=false;
				toolStripButton2.Enabled=false;
			}
			Tabs=e.TabPageIndex;
		}

		private void toolStripButton1_Click_1(object sender, System.EventArgs e)
		{
			AutoQuery(sender, e);
		}

		private void toolStripButton2_Click_1(object sender, System.EventArgs e)
		{
		OnceQuery(sender, e);
		}
		
		private void toolStripButton3_Click_1(object sender, System.EventArgs e)
		{
		WriteQuery(sender, e);
		}

		private void toolStripButton4_Click(object sender, System.EventArgs e)
		{
			SaveCurrTab();
		}

		private void toolStripButton5_Click(object sender, System.EventArgs e)
		{
			LoadCurrTab();
		}

		private void exportToExcelToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			ActivateExportToExcel();
		}

		/// <summary>
		/// Application.Restart closes this instance and starts a new one, so all settings are
		/// re-read.
		/// </summary>
		private void toolStripMenuItem6_Click(object sender, System.EventArgs e)
		{
			toolStripMenuItem6.Checked=true;
			Application.Restart();
		}

		private void toolStripMenuItem5_Click(object sender, System.EventArgs e)
		{
			Application.Exit();
		}

		/// <summary>
		/// Flips the expert option, saves it, and offers a restart, since LoadSettings and
		/// Form1_Shown_1 read ShowCommands only at start.
		/// </summary>
		private void toolStripMenuItem3_Click(object sender, System.EventArgs e)
		{
			if(toolStripMenuItem3.Checked)
			{
				toolStripMenuItem3.Checked=false;
				SvP.ShowCommands=false;
			}
			else
			{
				toolStripMenuItem3.Checked=true;
				SvP.ShowCommands=true;
 			}
			SvP.SaveProp();
			DialogResult Res=MessageBox.Show("For apply new params you should restart application! Restart?","Attention",MessageBoxButtons.OKCancel);
			if(Res==DialogResult.OK)
			{
				toolStripMenuItem6_Click(sender,e);
			}
		}


		/// <summary>
		/// Stops auto and read jobs and closes the current port before F2 edits protocol 0 modally.
		/// Afterwards it saves and reconnects the current tab with the registration check. The next
		/// handler does the same for protocol 1.
		/// </summary>
		private void сПУПГToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			if(автоопросToolStripMenuItem.Checked)toolStripButton1_Click_1(sender, e); //автоопрос
			if(считатьToolStripMenuItem.Checked)toolStripButton2_Click_1(sender, e);//Считывание с экрана
			if(MassRS!=null)F2.MassProtBase[MassProt[Tabs]].serialPort.Close();
			F2.ActiveProtocol=0;
			F2.ShowDialog();
			SvP.SaveProp();
			// Changing this text also fires TextChanged, which stores the value on the current
			// tab's protocol.
			if(F2.MassProtBase[0].Activity)toolStripTextBox1.Text=F2.MassProtBase[0].Channel.ToString();
			if(F2.Apply)
			{
				DialogResult result=MessageBox.Show("Для вступления в силу изменений вы должны перезапустить приложение! Перезапустить?","Внимание",MessageBoxButtons.OKCancel);
				if (result==DialogResult.OK)
				{
					toolStripMenuItem6_Click(sender,e);
				}
			}
			if(MassRS!=null)ConnectTab(Tabs,true);
		}

		private void сПУTFGToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			if(автоопросToolStripMenuItem.Checked)toolStripButton1_Click_1(sender, e); //автоопрос
			if(считатьToolStripMenuItem.Checked)toolStripButton2_Click_1(sender, e);//Считывание с экрана
			if(MassRS!=null)F2.MassProtBase[MassProt[Tabs]].serialPort.Close();
			F2.ActiveProtocol=1;
			F2.ShowDialog();
			SvP.SaveProp();
			if(F2.MassProtBase[1].Activity)toolStripTextBox1.Text=F2.MassProtBase[1].Channel.ToString();
			if(F2.Apply)
			{
				DialogResult result=MessageBox.Show("Для вступления в силу изменений вы должны перезапустить приложение! Перезапустить?","Внимание",MessageBoxButtons.OKCancel);
				if (result==DialogResult.OK)
				{
					toolStripMenuItem6_Click(sender,e);
				}
			}
			if(MassRS!=null)ConnectTab(Tabs,true);
		}

		private void toolStripMenuItem8_Click(object sender, System.EventArgs e)
		{	
			F4_Settings.Show();
		}

		private void toolStripMenuItem9_Click(object sender, System.EventArgs e)
		{	
			F4_ManSPU.Show();
		}

		private void toolStripMenuItem10_Click(object sender, System.EventArgs e)
		{
			F4_Man9b.Show();
			
		}

		/// <summary>
		/// If F3.Egg is set when the About dialog closes, the settings menu appears even when
		/// ShowPref hid it.
		/// </summary>
		private void aboutToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			F3.ShowDialog();
			if(F3.Egg)toolStripMenuItem2.Visible=true;
		}

		private void testWindowToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			if(F4_TestWindow!=null)
			{
				F4_TestWindow.Path="";
				F4_TestWindow.Show();
			}
		}

		private void выбратьФайлНастроекToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			if(openFileDialog1.ShowDialog()==DialogResult.OK)
			{
				SvP.SettingsPath=openFileDialog1.FileName;
				DialogResult result=MessageBox.Show("For apply new params you should restart application! Restart?","Attention",MessageBoxButtons.OKCancel);
				if(result==DialogResult.OK)
				{
					toolStripMenuItem6_Click(sender,e);
				}
			}
		} 

		/// <summary>
		/// The menu text of this item says "по ПП", matching the ManualPP path it sets. The next
		/// handler sets ManualSPUPG under the text "по СПУ-ПГ".
		/// </summary>
		private void выбратьСправочникПоСПУПГToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			if(openFileDialog1.ShowDialog()==DialogResult.OK)
			{
				SvP.ManualPP=openFileDialog1.FileName;
				DialogResult result=MessageBox.Show("For apply new params you should restart application! Restart?","Attention",MessageBoxButtons.OKCancel);
				if(result==DialogResult.OK)
				{
					toolStripMenuItem6_Click(sender,e);
				}
			}
		}

		private void выбратьСправочникПоППToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			if(openFileDialog1.ShowDialog()==DialogResult.OK)
			{
				SvP.ManualSPUPG=openFileDialog1.FileName;
				DialogResult result=MessageBox.Show("For apply new params you should restart application! Restart?","Attention",MessageBoxButtons.OKCancel);
				if(result==DialogResult.OK)
				{
					toolStripMenuItem6_Click(sender,e);
				}
			}
		}

		/// <summary>
		/// Flips ShowPref, saves it, and offers a restart for it to take effect.
		/// </summary>
		private void показыватьНастройкиToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			if(показыватьНастройкиToolStripMenuItem.Checked)
			{
				показыватьНастройкиToolStripMenuItem.Checked=false;
				SvP.ShowPref=false;
			}
			else
			{
				показыватьНастройкиToolStripMenuItem.Checked=true;
				SvP.ShowPref=true;
			}
			SvP.SaveProp();
			DialogResult result=MessageBox.Show("For apply new params you should restart application! Restart?","Attention",MessageBoxButtons.OKCancel);
			if(result==DialogResult.OK)
			{
				toolStripMenuItem6_Click(sender,e);
			}
		}

		private void автоопросToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			AutoQuery(sender, e);
		}

		private void считатьToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			OnceQuery(sender, e);
		}

		private void записатьToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			WriteQuery(sender, e);
		}

		/// <summary>
		/// Marks every group of the current tab active.
		/// </summary>
		private void разблокироватьToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			for(int i=0;i<MassRS[Tabs].Length;i++)MassRS[Tabs][i].SetAllActive();
		}

		private void toolStripMenuItem15_Click(object sender, System.EventArgs e)
		{
			SaveCurrTab();
		}

		private void toolStripMenuItem16_Click(object sender, System.EventArgs e)
		{
			LoadCurrTab();
		}

		private void toolStripButton7_Click(object sender, System.EventArgs e)
		{
			ActivateExportToExcel();
		}

		/// <summary>
		/// Stores the typed channel on the current tab's protocol and saves settings on every
		/// change.
		/// </summary>
		private void toolStripTextBox1_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				// Convert.ToByte rejects empty text, non-digits and values over 255. For example,
				// "300" overflows and lands in catch.
				F2.MassProtBase[MassProt[Tabs]].Channel=Convert.ToByte(toolStripTextBox1.Text);
			}
			catch
			{
				MessageBox.Show("Некорректный номер канала!");
				// Resetting the text to "1" fires this handler again, with a valid value this
				// time.
				toolStripTextBox1.Text="1";
				F2.MassProtBase[MassProt[Tabs]].Channel=1;
			}
			SvP.SaveProp();
		}
	}
}
