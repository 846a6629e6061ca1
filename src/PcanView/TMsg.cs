using System;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Peak.Can.Basic;

namespace PcanView
{
	/// <summary>
	/// Tracked bus message with display state and timing counters in milliseconds.
	/// </summary>
	internal class TMsg
	{
  		public TCustomCANMsg m_CanMsg;
  		public bool m_fChanged; 						//TRUE...Inzeigearea aktualisieren
  		public byte m_MyBus; 							//Hardware auf der dieses Event stattgefunden hat

  		public uint m_dwEventCount; 					//Anzeige: Anzahl
  		public uint m_dwLastEvent; 						//letztes Eventzeit
  		public uint m_dwEventPeriod; 					//Zeit zwischen gesendeten Messages: letztes Event - vorletztes Event
  		public int m_nRow; 								//Zeile in der das Event in die Liste eingetragen wurde

		/// <summary>
		/// Formats the first bLen bytes of Data64, least significant byte first, as spaced hex; for
		/// Data64 0x0201 and length 2 it gives "01 02".
		/// </summary>
		public void DataToHex(out string sBuffer) {
			sBuffer = "";
			byte bLen;
			int i,j;
			ulong dwData64,dwVal;

			dwData64 = m_CanMsg.Data64;
			bLen = m_CanMsg.bLen;

			// A length above 8 shifts by 64 or more, and C# masks the shift count, so bytes would
			// repeat.
			for (i=0; i<bLen; i++) {
				j = i*8;
				dwVal = 0xFFUL << j;
				dwVal = dwData64 & dwVal;
				dwVal = dwVal >> j;
	      		sBuffer += ((byte)dwVal).ToString("X2") + ' ';
  			}
  			sBuffer = sBuffer.Trim();
		}
	}

	internal class TRcvMsg : TMsg
	{
  		public uint m_dwRTREventCount;
  		public uint m_dwRTRLastEvent;
  		public uint m_dwRTRPeriod;

  		public TRcvMsg(TCustomCANMsg msg,byte hBus)
  		{
   			m_CanMsg.bLen = msg.bLen;
   			m_CanMsg.bMsgType = msg.bMsgType;
   			m_CanMsg.Data64 = msg.Data64;
   			m_CanMsg.dwID = msg.dwID;
   			m_MyBus = hBus;
   			m_fChanged = true;
   			m_dwEventCount = 0;
  		}
	}

	internal class TXmtMsg : TMsg
	{
  		public uint m_dwSendPeriod; 					//Zeit zwischen gesendeten Messages: gewünschter Wert
  		public uint m_dwNextSendTime; 					//Sendezeitpunkt der nächsten Message
  		public TSendReason m_SendReason; 				//Sendeanstoß...Manuell, Timer oder extern
  		public ulong m_llXmtData;
  		public TPCANMessageType m_bXmtMsgType;
  		public bool m_fXmtChanged; 						//Daten in der Sendeliste auf der Oberfläche haben geändert
  		public bool m_fExpanded; 						//Ansicht Send-Zeile erweitert
  		public bool m_fSendPaused; 						//keine zykl. Sendungen

	  	public char[] m_szDataText = new char[1024];	//Data-String wenn expandiert

  		public TXmtMsg(byte hBus)
  		{
   		 			m_MyBus = hBus;
   		 			m_fChanged = true;
   		 			m_fXmtChanged = true;
   		 			m_fSendPaused = false;
   		 			m_dwEventCount = 0;
	   }

		public TPCANStatus Send(TSendReason Reason) {
	  		// Senden der Meldung bzw. zur Hardware hinbringen.
	  		//  MsgSend kann von einem Event getrieben werden (TIMER, EXTERN) oder User-getrieben sein

   			TPCANStatus ret;
   			m_dwEventCount++; // Summe der Sendeereignisse wird um 1 erhöht

   			// Sendezeitpunkt: bei TIMER der geplante Zeitpunkt, sonst die aktuelle Zeit
   			uint dwTime;
   			// Timer sends use the scheduled time and advance the schedule by one period, so late
   			// ticks do not shift later send times.
   			if (Reason == TSendReason.srTime) {
   				dwTime = m_dwNextSendTime;
   				m_dwNextSendTime += m_dwSendPeriod;
   			}
   			else {
   				dwTime = (uint)Environment.TickCount;
   			}
   			// The period only updates when time moved forward, which also skips the update when
   			// the tick counter wrapped.
   			if (m_dwLastEvent < dwTime) {
   				m_dwEventPeriod = dwTime - m_dwLastEvent;
   			}
   			m_dwLastEvent = dwTime;

   			m_SendReason = Reason;

   			TPCANMsg PCANMsg;
   			PCANMsg.ID = m_CanMsg.dwID;
   			PCANMsg.LEN = m_CanMsg.bLen;
   			PCANMsg.MSGTYPE = m_CanMsg.bMsgType;

   			// Daten in PCANMsg kopieren
   			// GetBytes gives the bytes in machine order, which on little-endian hardware matches
   			// DataToHex.
   			PCANMsg.DATA = BitConverter.GetBytes(m_CanMsg.Data64);

   			//  offizielle zeitgesteuerte Aktualisierung (TIMER-Ereignis) für Liste aktualisieren
			ret = PCANBasic.Write(m_MyBus, ref PCANMsg);
   			return ret;
		}

		/// <summary>
		/// Like Send but always uses the scheduled time and does not advance it; the period is
		/// computed without the wrap guard.
		/// </summary>
		public TPCANStatus SendTime(TSendReason Reason) {
		  
		  //Senden ohne Activity - DPM Minimum period is reached
   			TPCANStatus ret;
   			
   			m_dwEventCount++; // Summe der Sendeereignisse wird um 1 erhöht

   			// Die aktuelle Zeit = Sendezeitpunkt des empfangenen Telegramms wird geholt
   			uint dwTime = m_dwNextSendTime;
   			m_dwEventPeriod = dwTime - m_dwLastEvent;
   			m_dwLastEvent = m_dwNextSendTime;
   			m_SendReason = Reason;

   			TPCANMsg PCANMsg;
   			PCANMsg.ID = m_CanMsg.dwID;
   			PCANMsg.LEN = m_CanMsg.bLen;
   			PCANMsg.MSGTYPE = m_CanMsg.bMsgType;

   			// Daten in PCANMsg kopieren
   			PCANMsg.DATA = BitConverter.GetBytes(m_CanMsg.Data64);

   			//  offizielle zeitgesteuerte Aktualisierung (TIMER-Ereignis) für Liste aktualisieren
   			ret = PCANBasic.Write(m_MyBus, ref PCANMsg);
   			return ret;
  		}

  		/// <summary>
  		/// Marks the list as changed only when the data differs; the message type is stored every
  		/// time.
  		/// </summary>
  		public void SetXmtData(ulong llData, TPCANMessageType bMsgType) {
  			if (m_llXmtData != llData) {
   				m_llXmtData = llData;
   				m_fXmtChanged = true;
  			}
  			m_bXmtMsgType = bMsgType;
		}

	}
}
