/*
 * Reads and writes a four-digit number stored as two BCD bytes. SetPacket unpacks a checked reply
 * into Table[1] and shows it. GetPacketForWrite builds an 11-byte write packet from the text typed
 * for Table[1].
 */
using System;

namespace ARM
{
	/// <summary>
	/// Summary description for RS485_5b.
	/// </summary>
	internal class RS485_5b : RS485
	{
		/// <summary>
		/// Показание на экране
		/// </summary>
		protected override void ShowValues()
		{
			if (Table[1].Enable && Table[1].Read!=0)
			{
				Table[1].RtextBox.Text = System.Convert.ToInt32(Table[1].Value).ToString();
				Table[1].RtextBox.Enabled = true;
			}
		}
		public RS485_5b()
		{
			count = 2;
			length = 5;
			CommandForRead = 0x1F;	
			CommandForWrite = 0x1E;
			Name = "Серийный номер";
			Table = new TableStract[count];
			_LengthOfRead = 3;
			_LengthOfWrite = 11;
			channelNumber = 1;
			StartNumber = 1;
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
			if (isRight())
			{
				if (Table[StartNumber].Enable)
				{
					// The two BCD bytes give hundreds and units; for example, 0x12 and 0x34 give
					// 12*100+34 = 1234.
					Table[StartNumber].Value = BcdToByte(Packet[2])*100+BcdToByte(Packet[3]);
				}
				isRead = true;
				ShowValues();	
				ClearBuf();
				return true;
			}
			else return false;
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
			isRead = false;
			Buf[0] = channelNumber;
			Buf[1] = CommandForWrite;
			for (int i=2;i<8;i++)
			{
				Buf[i] = 0;
				contr +=Buf[i];
			}
			Table[0].Value=0;
			try
			{
				Table[1].Value = System.Convert.ToInt32(Table[1].WtextBox.Text);
			}
			catch
			{
				// Text that is not an integer produces no packet.
				return null;
			}
			// This is the same split in reverse: 1234 goes out as 0x12 in byte 8 and 0x34 in byte
			// 9, while bytes 2 to 7 stay zero.
			Buf[8] = ByteToBcd((byte)(((int)Table[1].Value)/100));
			Buf[9] = ByteToBcd((byte)(((int)Table[1].Value)%100));
			for (int i=0;i<_LengthOfWrite-1;i++)
			{
				contr += Buf[i];
			}
			// Negating the byte sum of bytes 0 to 9 makes all eleven bytes sum to zero modulo 256.
			contr = (byte)~contr;
			contr++;
			Buf[_LengthOfWrite-1] = contr;
			return Buf;
		}
	}
}
