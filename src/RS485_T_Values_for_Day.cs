/*
 * Reads a day of hourly records from the device and writes them out as a text report. The polling
 * sequence is tracked in Current. GetPacketForRead first sends the requests of four sub-objects,
 * whose values the report prints as serial number, gas composition, contract values and day
 * totals, while SetByte hands each incoming byte to the sub-object being polled. After that it
 * sends its own day request and collects bytes in a sliding Packet window. When SetPacket
 * recognises a full reply, ShowValues unpacks the 24 hourly records and MakeReport combines them
 * with the sub-objects' values into a report file, then raises Report. RestartCount or SetTime
 * starts a new round.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Text;

namespace ARM
{
	/// <summary>
	/// Summary description for RS485_T_Values_for_Day.
	/// </summary>
	internal class RS485_T_Values_for_Day : RS485_Values_for_Day
	{
		/// <summary>
		/// Raised with no arguments after the report file has been written and closed; it is not
		/// raised when writing fails.
		/// </summary>
		public override event DelegateForEvents Report;
		/// <summary>
		/// Returns the report file path that MakeReport assigns.
		/// </summary>
		public string Path
		{
			get{return path;}
		}
		/// <summary>
		/// If need to restart collecting values
		/// </summary>
		public void RestartCount()
		{
			// With Current at -1, the next GetPacketForRead increments it to 0 and starts again
			// from the first sub-object; the day-sum sub-object is given CurrDay again.
			Current = -1;
			PointToSummForDay.SetTime = CurrDay;
		}
		/// <summary>
		/// Set date and restart
		/// </summary>
		public System.DateTime SetTime 	{set{Table[1].WtextBox.Text = value.ToString("dd.MM.yyyy");PointToSummForDay.SetTime = value;CurrDay=value;}}
		public RS485_T_Values_for_Day()
		{
			count = 4;
			// length is the size of the receive window and length2 the size of the short reply
			// that can sit at its end.
			length = 254;
			length2 = 14;
			CommandForRead = 0x2A;
			Name = "Почасовые за день";
			Table = new TableStract[count];
			_LengthOfRead = 7;
			_LengthOfWrite = 4;
			channelNumber = 1;
			StartNumber = 0;
			Packet = new byte[length];
			for (int i=0;i<count;i++)
			{
				Table[i].Enable = false;
				Table[i].Comment = "";
				Table[i].Read = 0;
				Table[i].Write = 0;
				Table[i].Value = 0;
			}
			// MakeObjects runs before CurrDay is set, so the day-sum sub-object starts with the
			// current time and is given CurrDay again when it is polled.
			MakeObjects();
			CurrDay = DateTime.Now;
			// Current at -1 means no sub-object has been polled yet; Rep counts repeat requests
			// for one sub-object.
			Current = -1;
			Rep = 0;
		}
		private void MakeReport()
		{
			DateTime dt = System.DateTime.Now;
			object[] param;
			byte h =0, h1=0;
			string s="",buf;
			string Format="N2";
			string Format2="F03";
			StreamWriter sw = null;
			try
			{
				try
				{
					// Table[2] holds the device date and time set by SetPacket; if it cannot be
					// converted, the current time is printed instead.
					dt = System.Convert.ToDateTime(Table[2].Value);
				}
				catch
				{
					dt = System.DateTime.Now;
				}
				try
				{
					// Table[3] is the hour the reporting day starts at, and it offsets the hour
					// column below.
					h = (byte)(Table[3].Value);
				}
				catch
				{
					h=0;
				}
				// The path is relative, so a Temp folder must exist under the working directory,
				// otherwise the StreamWriter constructor throws into the outer catch.
				path =@"Temp\Report.txt";
				sw = new StreamWriter(path, false, Encoding.UTF8);
				sw.WriteLine(dt.ToString());
				sw.WriteLine("\t\t\t\t\tАбонент_______________________");
				// Each sub-object's block is printed only if that sub-object finished reading, and
				// the param indices follow the order in which its GetValues returns them.
				if (MassOfObjects[0].IsRead) 
				{
					param = MassOfObjects[0].GetValues();
					sw.WriteLine("Дон-Турбо"+"\t"+"Серийный номер ПП:"+"\t"+param[1]);
				}
				sw.WriteLine("-------------------------------------------------------------------------------------------------------------------------");
				if (MassOfObjects[1].IsRead) 
				{
					param = MassOfObjects[1].GetValues();
					if (param!=null)
					{
						sw.WriteLine("Состав газа,%"+"\t\t\t"+"Метан "+"\t\t"+"--"+"\t\t"+System.Convert.ToDouble(param[3]).ToString(Format2));
						sw.WriteLine("\t\t\t\t"+"Этан "+"\t\t"+"--"+"\t\t"+System.Convert.ToDouble(param[4]).ToString(Format2));
						sw.WriteLine("\t\t\t\t"+"Пропан    "+"\t"+"--"+"\t\t"+System.Convert.ToDouble(param[5]).ToString(Format2));
						sw.WriteLine("\t\t\t\t"+"Бутан     "+"\t"+"--"+"\t\t"+System.Convert.ToDouble(param[6]).ToString(Format2));
						sw.WriteLine("\t\t\t\t"+"Пентан    "+"\t"+"--"+"\t\t"+System.Convert.ToDouble(param[7]).ToString(Format2));
						sw.WriteLine("\t\t\t\t"+"Азот "+"\t\t"+"--"+"\t\t"+System.Convert.ToDouble(param[8]).ToString(Format2));
						sw.WriteLine("\t\t\t\t"+"СО2 "+"\t\t"+"--"+"\t\t"+System.Convert.ToDouble(param[9]).ToString(Format2));
						sw.WriteLine("\t\t\t\t"+"Кислород "+"\t"+"--"+"\t\t"+System.Convert.ToDouble(param[10]).ToString(Format2));
						sw.WriteLine("\t\t\t\t"+"Плотность "+"\t"+"--"+"\t\t"+System.Convert.ToDouble(param[11]).ToString(Format2));
						sw.WriteLine("-------------------------------------------------------------------------------------------------------------------------");
					}
				}
				if (MassOfObjects[2].IsRead) 
				{
					param = MassOfObjects[2].GetValues();
					if (param!=null)
					{
						sw.WriteLine("Договорные значения:     "+"\t"+"Qmin,м3/ч  "+"\t\t\t"+System.Convert.ToDouble(param[1]).ToString(Format2));
						sw.WriteLine("\t\t\t\t"+"Qmax,м3 /ч"+"\t\t\t"+System.Convert.ToDouble(param[2]).ToString(Format2));
						sw.WriteLine("\t\t\t\t"+"Qотс,м3 /ч"+"\t\t\t"+System.Convert.ToDouble(param[3]).ToString(Format2));
						sw.WriteLine("");
						sw.WriteLine("\t\t\t\t"+"Расход при НС, м3/ч "+
							"\t\t "+System.Convert.ToDouble(param[4]).ToString(Format2));
						sw.WriteLine("\t\t\t\t"+"Расход при Q<Qmin, м3/ч "+
							"\t "+System.Convert.ToDouble(param[5]).ToString(Format2));
						sw.WriteLine("\t\t\t\t"+"Расход при P<Pотс, м3/ч "+
							"\t "+System.Convert.ToDouble(param[6]).ToString(Format2));
					}
				}
				try
				{
					sw.WriteLine("Отчёт за: "+System.Convert.ToDateTime(Table[1].Value).ToString("d")+"\tНачало суток: "+Table[3].Value);
				}
				catch
				{
					sw.WriteLine("Отчёт за: "+System.DateTime.Now+"\tНачало суток: "+Table[3].Value);
				}
				sw.WriteLine("-------------------------------------------------------------------------------------------------------------------------");
				sw.WriteLine("|    Время "+"\t|"+"     Qн,м3 "+"\t|"+"\tV,м/с "+"\t|"+"\tP,МПа "+"\t|"+"  НС-Тнс,ч:м "+"\t|");
				sw.WriteLine("-------------------------------------------------------------------------------------------------------------------------");
				// mass is null when RecoverValues failed, and then a single no-data row replaces
				// the 24 hourly rows.
				if (mass!=null)
				{
					for (int i=0;i<24;i++)
					{
						s="|"+"  ";
						// Hour labels run from the start hour and wrap at 24; for example, with a
						// start hour of 10, row 20 is labelled 6.
						if ((((i+h)%24).ToString()).Length<7) 
							s = s+"\t"+((i+h)%24)+"\t|"; 
						else s= s+((i+h)%24)+"\t|";
						// Values shorter than 7 characters get an extra leading tab so the columns
						// stay aligned.
						if ((System.Convert.ToDouble(mass[i*5])).ToString(Format).Length<7) 
						s= s+"\t"+(System.Convert.ToDouble(mass[i*5])).ToString(Format)+"\t|";
						else s= s+(System.Convert.ToDouble(mass[i*5])).ToString(Format)+"\t|";
						if ((System.Convert.ToDouble(mass[i*5+1])).ToString(Format).Length<7)
							s= s+"\t"+(System.Convert.ToDouble(mass[i*5+1])).ToString(Format)+"\t|";
						else s= s+(System.Convert.ToDouble(mass[i*5+1]).ToString())+"\t|";
						if ((System.Convert.ToDouble(mass[i*5+2])).ToString(Format).Length<7)
							s= s+"\t"+(System.Convert.ToDouble(mass[i*5+2])).ToString(Format)+"\t|";
						else s= s+(System.Convert.ToDouble(mass[i*5+2])).ToString(Format)+"\t|";
						buf="";
						// The last two fields of each record are an hours count and a minutes
						// count, printed as hours - minutes.
						h1 = (byte)mass[i*5+3];
						buf = buf+h1+" - "+mass[i*5+4]+"м";
						if (buf.Length>7) s+=buf+"\t|";
						else s=s+"\t"+buf+"\t|";
						sw.WriteLine(s);
					}
				}
				else
				{
					sw.WriteLine("|\t\t\t\t"+"  Нет данных  "+"\t\t\t\t\t|");
				}
				
				sw.WriteLine("-------------------------------------------------------------------------------------------------------------------------");
				if (MassOfObjects[3].IsRead) 
				{
					param = MassOfObjects[3].GetValues();
					if ((param!=null)&&(param.Length>4))
					{
						s="|"+"   Сумма"+"\t|";	
						if ((System.Convert.ToDouble(param[4])).ToString(Format).Length<7) 
						s= s+"\t"+(System.Convert.ToDouble(param[4])).ToString(Format)+"\t|"+"\t\t|"+"\t\t|";
						else s= s+(System.Convert.ToDouble(param[4])).ToString(Format)+"\t|"+"\t\t|"+"\t\t|";
						// param[8] is split into whole hours and a fraction times 100; for
						// example, 3.25 prints as "3:25" and 3.05 as "3:05".
						buf = ((int)Math.Floor(System.Convert.ToDouble(param[8]))).ToString()+":"+(Convert.ToInt32((System.Convert.ToDouble(param[8])-Math.Floor(System.Convert.ToDouble(param[8])))*100)).ToString("00");
						if (buf.Length<7) 
						s+="\t"+buf+"\t|"; 
						else s=s+buf+"\t|";
						sw.WriteLine(s);
						s="|"+"   Среднее"+"\t|"+"\t\t|";
						if ((System.Convert.ToDouble(param[5])).ToString(Format).Length<7) 
						s= s+"\t"+(System.Convert.ToDouble(param[5])).ToString(Format)+"\t|";
						else s= s+(System.Convert.ToDouble(param[5])).ToString(Format)+"\t|";
						if ((System.Convert.ToDouble(param[6])).ToString(Format).Length<7) 
							s= s+"\t"+(System.Convert.ToDouble(param[6])).ToString(Format)+"\t|"+"\t\t|";
						else s= s+(System.Convert.ToDouble(param[6])).ToString(Format)+"\t|"+"\t\t|";
						sw.WriteLine(s);
						s="|"+"   Qвос   "+"\t|";
						if ((System.Convert.ToDouble(param[7])).ToString(Format).Length<7) 
						s= s+"\t"+(System.Convert.ToDouble(param[7])).ToString(Format)+"\t|"+"\t\t|"+"\t\t|"+"\t\t|";
						else s= s+(System.Convert.ToDouble(param[7])).ToString(Format)+"\t|"+"\t\t|"+"\t\t|"+"\t\t|";
						sw.WriteLine(s);
					}
					else
						sw.WriteLine("|\t\t\t\t"+"     Нет данных  "+"\t\t\t\t\t|");
					sw.WriteLine("-------------------------------------------------------------------------------------------------------------------------");
				}
				sw.WriteLine("");
				sw.WriteLine("Представитель абонента"+"\t  Представитель снабжающей организации");
				sw.WriteLine("");
				sw.WriteLine(" _______________________"+"\t     "+"____________________________________");
				sw.Close();
				// Report is raised only after the file has been closed, so handlers can open it.
				if (Report!=null) Report();
			}
			catch
			{
				// Closing here releases the file when a write or a conversion fails part way
				// through.
				if (sw != null) sw.Close();
				isRead = true;
				MessageBox.Show("Ошибка!");
			}
		}
		/// <summary>
		/// Builds the four sub-objects in the order GetPacketForRead polls them, and points every
		/// row of each at one TextBox created here for both reading and writing.
		/// </summary>
		private void MakeObjects()
		{
			TextBox TB = new TextBox();
			MassOfObjects = new RS485[N];
			MassOfObjects[0]=new RS485_5b_2();
			MassOfObjects[1]=new RS485_Telemetr_Sostav();
			MassOfObjects[2]=new RS485_Diapasony();
			MassOfObjects[3]=new RS485_Summ_for_Day();
			for (int i=0;i<4;i++)
			{
				for (int j=0;j<MassOfObjects[i].Count;j++)
				{
					MassOfObjects[i].SetTable(j, 1, 1, "", ref TB, ref TB,' ');
				}
			}
			// PointToSummForDay keeps typed access to the fourth sub-object so that its date can
			// be set.
			PointToSummForDay = (RS485_Summ_for_Day)MassOfObjects[3];
			PointToSummForDay.SetTime = System.DateTime.Now;
		}
		/// <summary>
		/// Unpacks 24 hourly records of 10 bytes each, starting at Start, into 120 values, five per
		/// hour: Qn, V, P, an hours count and a minutes count. With Start at 13, the last record
		/// ends at byte 252 of the 254-byte window. Any exception drops the whole set and returns
		/// null.
		/// </summary>
		private object[] RecoverValues(int Start, ref byte[] Packet)
		{
			object[] Buf = new object[120];
			byte[] Buf2 = new byte[4];
			for (int i=0;i<4;i++) Buf2[i]=0;
			try
			{
				for(int i=0; i<24;i++)
				{
					//Qn
					Buf[i*5] = GetParamFromPacketIEE(ref Packet, Start+i*10);
					for (int i1=0;i1<4;i1++) Buf2[i1]=0;
					// Byte 4 holds the sign in its top bit and two digits below it, and byte 5
					// holds the hundredths; for example, 0x92 0x50 gives -(1*10+2+0.50) = -12.5.
					Buf2[0] = (byte)(Packet[Start+i*10+4]&0x80);
					Buf2[1] = BcdToByte((byte)((Packet[Start+i*10+4]&0x7F)>>4));
					Buf2[2] = BcdToByte((byte)(Packet[Start+i*10+4]&0x0F));
					Buf[i*5+1] = (float)(Buf2[1]*10+Buf2[2]+BcdToByte(Packet[Start+i*10+5])*0.01);
					if (Buf2[0]>0) Buf[i*5+1] = (float)Buf[i*5+1]*(-1);
					for (int i1=0;i1<4;i1++) Buf2[i1]=0;
					Buf2[0] = BcdToByte(Packet[Start+i*10+6]);
					Buf2[1] = BcdToByte(Packet[Start+i*10+7]);
					Buf2[2] = BcdToByte((byte)((Packet[Start+i*10+8]&0xF0)>>4));
					// Bytes 6 and 7 are BCD and the high nibble of byte 8 gives thousandths; for
					// example, 0x01 0x25 0x3_ gives 1+25*0.01+3*0.001 = 1.253.
					Buf[i*5+2] = (float)(Buf2[0]+Buf2[1]*0.01+Buf2[2]*0.001);
					for (int i1=0;i1<4;i1++) Buf2[i1]=0;
					// The low nibble of byte 8 is stored as it is, while byte 9 goes through
					// BcdToByte.
					Buf[i*5+3] = (byte)(Packet[Start+i*10+8]&0x0F);
					Buf[i*5+4] = (BcdToByte(Packet[Start+i*10+9]));
				}
				return Buf;
			}
			catch
			{
				return null;
			}
		}
		protected override void ShowValues()
		{
			if (Table[0].Enable && Table[0].Read!=0)
			{
				Table[0].RtextBox.Text = Table[0].Value.ToString();
				Table[0].RtextBox.Enabled = true;
			}
			if (Table[1].Enable && Table[1].Read!=0)
			{
				Table[1].RtextBox.Text = System.Convert.ToDateTime(Table[1].Value).ToString("dd.MM.yy");
				Table[1].RtextBox.Enabled = true;
			}
			if (Table[2].Enable && Table[2].Read!=0)
			{
				Table[2].RtextBox.Text = System.Convert.ToDateTime(Table[2].Value).ToString();
				Table[2].RtextBox.Enabled = true;
			}
			if (Table[3].Enable && Table[3].Read!=0)
			{
				Table[3].RtextBox.Text = (Convert.ToByte(Table[3].Value)).ToString();
				Table[3].RtextBox.Enabled = true;
			}
			// Right is the value kept by SetPacket; only a full reply (1) carries hourly records,
			// so only then is the report built.
			if (Right==1) 
			{
				mass = RecoverValues(13, ref Packet);
				MakeReport();
			}
			else
			{
				if (Table[3].Enable && Table[3].Read!=0)
				{
					// With the short reply, the start-hour box shows no data instead.
					Table[3].RtextBox.Text = "Нет данных";
				}
			}
		}
		public override bool SetPacket()
		{	
			// isRight2 decides which layout is in the window: 1 is a full reply starting at
			// Packet[0], and any other positive value is a short reply of length2 bytes at the
			// end, starting at index length - length2 = 240.
			Right = isRight2();
			if (Right>0)
			{
				DateTime dt;
				if (Right == 1)
				{
			if (Table[0].Enable)
			{
						Table[0].Value = Packet[1];
			}
			// Dates arrive as BCD year, month and day, with the year counted from 2000; an invalid
			// combination makes the DateTime constructor throw.
			dt = new DateTime(BcdToByte(Packet[3])+2000, BcdToByte(Packet[4]), BcdToByte(Packet[5]),0,0,0);
					if (Table[1].Enable) Table[1].Value = dt;
			dt = new DateTime(BcdToByte(Packet[6])+2000, BcdToByte(Packet[7]), BcdToByte(Packet[8]),BcdToByte(Packet[9]),BcdToByte(Packet[10]),BcdToByte(Packet[11]));
					if (Table[2].Enable) Table[2].Value = dt; 
			if (Table[3].Enable)
			{
						// Packet[12] is the start hour that MakeReport uses to label the rows.
						Table[3].Value = BcdToByte(Packet[12]);
			}
		}
				else
				{
			if (Table[0].Enable)
			{
						// These are the same fields as in the full reply, shifted to the short
						// reply at the end of the window.
						Table[0].Value = Packet[length-length2+1];
			}
			dt = new DateTime(BcdToByte(Packet[length-length2+3])+2000, BcdToByte(Packet[length-length2+4]), BcdToByte(Packet[length-length2+5]),0,0,0);
					if (Table[1].Enable) Table[1].Value = dt;
			dt = new DateTime(BcdToByte(Packet[length-length2+6])+2000, BcdToByte(Packet[length-length2+7]), BcdToByte(Packet[length-length2+8]),BcdToByte(Packet[length-length2+9]),BcdToByte(Packet[length-length2+10]),BcdToByte(Packet[length-length2+11]));
					if (Table[2].Enable) Table[2].Value = dt; 
			if (Table[3].Enable)
			{
						Table[3].Value = BcdToByte(Packet[length-length2+12]);
			}
		}
				ShowValues();	
				ClearBuf();
				isRead = true;
				return true;
			}
			else return false;
		}
		public override bool SetByte(byte Buf)
		{
			// While Current is 0 to 3, incoming bytes belong to the sub-object being polled.
			if (Current>=0 && Current<4) 
			{
				// The sub-object's completion shows in its IsRead, which GetPacketForRead checks;
				// this path always returns false.
				MassOfObjects[Current].SetByte(Buf);
				return false;
			}
			else
			{
				// Otherwise the window shifts left by one byte and the new byte enters at the end,
				// so the last 254 bytes received are held.
				for (int i=0;i<length-1;i++)
				{
					Packet[i]=Packet[i+1];
				}
				Packet[length-1]=Buf;
				// A reply can begin at either position: the command byte at Packet[0] for a full
				// reply or at Packet[240] for a short one, and SetPacket then checks it.
				if (Packet[0]==CommandForRead || Packet[length-length2]==CommandForRead)
					return SetPacket();
				else
					return false;
			}
		}
		public override byte [] GetPacketForRead()
		{
			// Each call advances one step: steps 0 to 3 poll the sub-objects, step 4 can repeat
			// the last sub-object, and later steps send the day request.
			Current++;
			isRead = false;
			if (Current<4 || (Current==4 && !MassOfObjects[3].IsRead && Rep==0)) 
			{
				// A sub-object that did not finish reading is asked once more, the last one at step
				// 4; after a second miss polling moves on to the next one.
				if (Current!=0 && !(MassOfObjects[Current-1].IsRead))
				{
					Current--;
					Rep++;
					if (Rep>1) 
					{
						Rep=0;
						Current++;
					}
				}
				else
				{
					Rep=0;
				}
				// The day-sum sub-object is given CurrDay just before it is polled, so its request
				// matches the reporting day.
				if (MassOfObjects[Current] == PointToSummForDay) PointToSummForDay.SetTime= CurrDay;
				// This object takes on the request length of the sub-object being polled and
				// passes it its own channel number.
				_LengthOfRead = MassOfObjects[Current].LengthOfRead;
				MassOfObjects[Current].ChannelNumber = channelNumber;
				return MassOfObjects[Current].GetPacketForRead();
			}
			else
			{
				// _LengthOfRead is set back to 7 because the sub-object steps overwrote it.
				_LengthOfRead = 7;
				byte[] Buf;
				Buf = new byte[_LengthOfRead];
				byte contr; 
				contr = 0;
				DateTime dt;
				dt = DateTime.Now;
				isRead = false;
				// Unlike the sub-object requests, the command comes first and the channel third:
				// command, number from Table[0] or 255, channel, BCD year minus 2000, month, day,
				// then the checksum.
				Buf[0] = CommandForRead;
				if (Table[0].Enable)
				{
					try
					{
						Buf[1] = System.Convert.ToByte(Table[0].RtextBox.Text);
					}
					catch
					{
						// 255 is sent when Table[0] is disabled or its text is not a byte.
						Buf[1]=255;
					}
				}
				else Buf[1]=255;
				if (Table[1].Enable)
				{
					dt = CurrDay;
				}
				else dt = DateTime.Now;
				// The day is CurrDay when Table[1] is enabled, and today otherwise.
				Buf[3] = ByteToBcd((byte)(dt.Year-2000));
				Buf[4] = ByteToBcd((byte)dt.Month);
				Buf[5] = ByteToBcd((byte)dt.Day);
				Buf[2] = channelNumber;
				for (int i=0;i<_LengthOfRead-1;i++)
				{
					contr += Buf[i];
				}
				// The checksum is the two's complement of the byte sum of the first six bytes, so
				// all seven bytes sum to zero modulo 256.
				contr = (byte)~contr;
				contr++;
				Buf[_LengthOfRead-1] = contr;
				return Buf;
			}
		}
		public override byte[] GetPacketForWrite()
		{
			// This request type has no write packet.
			return null;			
		}
	}
}
