using System;

namespace ARM
{
	/// <summary>
	/// Dynamic gas composition: the channel, eight components and the density computed from them.
	/// </summary>
	internal class RS485_Din_Sostav : RS485
	{
		/// <summary>
		/// Weights paired with the composition fields in order; field i uses P[i-2].
		/// </summary>
		private readonly double[] P = new double[]{0.7166,1.356,2.01,2.69,3.457,1.2503,1.977,1.429,1.2928};
		protected override void ShowValues()
		{
			if (Table[0].Enable) Table[0].RtextBox.Enabled = true;
			if (Table[1].Enable && Table[1].Read!=0)
			{
				// The device sends a zero-based channel index and the screen shows it one-based,
				// so a received 0 is shown as 1.
				Table[1].RtextBox.Text = ((System.Convert.ToByte(Table[1].Value))+1).ToString();
				Table[1].RtextBox.Enabled = true;
			}
			for (int i=2;i<count;i++)
				if (Table[i].Enable && Table[i].Read!=0)
				{
					Table[i].RtextBox.Text = System.Convert.ToDouble(Table[i].Value).ToString("F03");
					Table[i].RtextBox.Enabled = true;
				}
		}
		public String SetObject {set{Table[0].RtextBox.Text=value;}}
		public RS485_Din_Sostav()
		{
			// Table[0] is the serial number, Table[1] the channel, Table[2..9] the composition
			// values and Table[10] the derived density.
			count = 11;
			length = 36;
			Name = "Состав газа(Динам)";
			CommandForRead = 0x33;
			CommandForWrite = 0x32;
			Table = new TableStract[count];
			_LengthOfRead = 4;
			_LengthOfWrite = 42;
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
		}
		/// <summary>
		/// Функция обработки полученного пакета соответсвтенно формату
		/// </summary>
		/// <returns></returns>
		public override bool SetPacket()
		{	
			int i;
			if (isRight())
			{
				double counter = 0;
				if (Table[1].Enable)
				{
					Table[1].Value = Packet[2];
				}
				// Stops at count-1 because the last field is computed here rather than read from
				// the packet.
				for (i=2;i<count-1;i++)
				{
					if (Table[i].Enable)
					{
						// Each composition value is a 4-byte float starting at offset 3, so field
						// 2 is read at bytes 3..6 and field 9 at bytes 31..34.
						Table[i].Value = GetParamFromPacketIEE(ref Packet, (i-2)*4+3);
					}
					else Table[i].Value = 0d;
					// Disabled fields count as zero in the weighted sum.
					counter+=System.Convert.ToDouble(Table[i].Value)*P[i-2];
				}
				// The derived value is the weighted sum scaled by 0.0093178; for example, 100 in
				// field 2 alone gives 100*0.7166*0.0093178, about 0.668.
				Table[count-1].Value = 0.00931780*counter;
				ShowValues();	
				ClearBuf();
				isRead = true;
				return true;
			}
			else return false;
		}
		/// <summary>
		/// Функция формирования запроса на чтение в зависимости от текущих установок
		/// </summary>
		/// <returns>запрос</returns>
		public override byte [] GetPacketForRead()
		{
			int i;
			byte[] Buf;
			Buf = new byte[_LengthOfRead];
			byte contr; 
			contr = 0;
			isRead = false;
			Buf[0] = channelNumber;
			Buf[1] = CommandForRead;
			try
			{
				// The channel typed on screen is one-based and the device expects it zero-based,
				// so 1 becomes 0; input that fails to parse falls back to 0.
				Buf[2] = (byte)(System.Convert.ToByte(Table[1].RtextBox.Text)-1);
			}
			catch
			{
				Buf[2]=0;
			}
			// Only 0..15 are sent; since the byte subtraction wraps, an input of 0 becomes 255 and
			// is reset to 0 here.
			if (Buf[2]<0 || Buf[2]>15) Buf[2] = 0;
			for (i=0;i<_LengthOfRead-1;i++)
			{
				contr += Buf[i];
			}
			// The checksum is the two's complement of the byte sum, so all bytes including the
			// checksum add up to zero modulo 256.
			contr = (byte)~contr;
			contr++;
			Buf[_LengthOfRead-1] = contr;
			return Buf;
		}
		/// <summary>
		/// Функция формирования пакета на запись в прибор
		/// </summary>
		/// <returns>пакет на запись</returns>
		public override byte[] GetPacketForWrite()
		{
			byte[] Buf;
			Buf = new byte[_LengthOfWrite];
			byte contr;
			contr = 0;
			double contrcomp=0;
			isRead = false;
			Buf[0] = channelNumber;
			Buf[1] = CommandForWrite;
			//серийный номер
			if (Table[0].Enable && Table[0].WtextBox.Text!="")
			{
				byte[] temp;
				temp = new byte[6];
				for (int i=0;i<6;i++)
				{
					temp[i] = 0;
				}
				for (int i=0;i<6;i++)
				{
					try
					{
						// Each of the six serial characters is written as a single decimal digit
						// byte; a non-digit or a too-short text yields 0 for that position.
						temp[i] = byte.Parse(Table[0].WtextBox.Text[i].ToString());
					}
					catch
					{
						temp[i]=0;
					}
					Buf[i+2] = temp[i];
				}
				Table[0].Value = System.Convert.ToInt32(temp[0]*100000+temp[1]*10000+temp[2]*1000+temp[3]*100+temp[4]*10+temp[5]);
			}
			else
			{
				for (int i=2;i<8;i++)
				{
					Buf[i] = 0;
					contr +=Buf[i];
				}
			}
			Table[0].Value=0;
			try
			{
				Buf[8] = (byte)(System.Convert.ToByte(Table[1].RtextBox.Text)-1);
				if (Buf[8]>15 || Buf[8]<0)
					return null;
			}
			catch
			{
				Buf[8]=0;
			}
			contrcomp=0;
			// Every composition field must be enabled; one disabled field makes the whole write
			// packet null.
			for (int i=2;i<count-1;i++)
			{
				try
				{
					if (Table[i].Enable && Table[i].Write>0)
					{
						// Dots are turned into the current culture's decimal separator before
						// parsing, so a dot is read as the decimal point in any culture.
						Table[i].WtextBox.Text = Table[i].WtextBox.Text.Replace(".",System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
						Table[i].Value = System.Convert.ToSingle(Table[i].WtextBox.Text);
					}
				}
				catch
				{
					return null;
				}
				if (Table[i].Enable)
				{
					// Floats are written starting at offset 9, four bytes per field, so field 9
					// ends at byte 40 and byte 41 takes the checksum.
					SetParamToPacketIEE(ref Buf, (i-2)*4+9, System.Convert.ToSingle(Table[i].Value));
				}
				else return null;
				contrcomp+= System.Convert.ToDouble(Table[i].Value);
			}
			// The write is refused unless the composition values add up to 100 within 0.01.
			if (contrcomp>100.01 || contrcomp<99.99) return null;
			else
			{
				for (int i=0;i<_LengthOfWrite-1;i++)
				{
					contr += Buf[i];
				}
				contr = (byte)~contr;
				contr++;
				Buf[_LengthOfWrite-1] = contr;
				return Buf;
			}
		}
	}
}
