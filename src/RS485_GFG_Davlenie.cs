/*
 * Reuses RS485_Davlenie for a six-row block with commands 0xB and 0xA, a 23-byte receive buffer
 * and 29-byte write requests. Table and Packet are reassigned after the base constructor runs, so
 * these sizes are the ones in effect.
 */
using System.Windows.Forms;

namespace ARM
{
  class RS485_GFG_Davlenie : RS485_Davlenie
  {

    public RS485_GFG_Davlenie()
    {
      count = 6;
      length = 23;
      CommandForRead = 0xB;
      CommandForWrite = 0xA;
      Name = "Давление(GFG)";

      Table = new RS485.TableStract[count];


      _LengthOfRead = 3;
      _LengthOfWrite = 29;
      channelNumber = 1;

      StartNumber = 1;
      Packet = new byte[length];
      for (int i = 0; i < count; i++)
      {
        Table[i].Enable = false;
        Table[i].Comment = "";
        Table[i].Read = 0;
        Table[i].Write = 0;
        Table[i].Value = 0;
      }
    }





  }

}
