/*
 * Shows a 20-row history of rounds as two parallel columns of labels, each row decoded from one
 * packed value. Awake binds the labels once, so it must run before RefreshRecord or AddRecord.
 * RefreshRecord rewrites every row from 20 bytes of a stream, while AddRecord shifts older rows
 * down and writes one new value into row 0. Both read bit 7 as a flag, bits 5–6 as a result code
 * and bits 0–4 as a point count, and they share the scratch fields and one reused Color.
 */
using UnityEngine;



namespace Game31
{
	public class Game31RecordView : MonoBehaviour
	{
		public GameObject m_Self;

		public GameObject TxTArray_B;
		public GameObject TxTArray_P;

		public UIScrollView m_ScrollViewl;
		public UIScrollBar m_SpeUIScrollBar;

		//-------------------------------------

		private UILabel[] txtRecord_B = new UILabel[20];
		private UILabel[] txtRecord_P = new UILabel[20];

		private int SetIndex_i;
		private int sum;
		private bool bj;
		private int result;
		private int point;

		/// <summary>
		/// Scratch colour set channel by channel before each label assignment; Color is a struct,
		/// so each label keeps its own copy and later edits don't change it.
		/// </summary>
		private Color color = new Color(0, 0, 0);

		//-------------------------------------------
		void Awake()
		{
			SetIndex_i=0;
			while(SetIndex_i<20)
			{
				// Each container needs children named "1" to "20"; Find returns null for a missing
				// name, and GetComponent on that would throw.
				txtRecord_B[SetIndex_i]=TxTArray_B.transform.Find(string.Format("{0}",SetIndex_i+1)).GetComponent<UILabel>();
				txtRecord_P[SetIndex_i]=TxTArray_P.transform.Find(string.Format("{0}",SetIndex_i+1)).GetComponent<UILabel>();

				txtRecord_B[SetIndex_i].text = string.Empty;
				txtRecord_P[SetIndex_i].text = string.Empty;
			   SetIndex_i++;
			}
		}

		//------------------------------------------
		public void show()
		{
			m_Self.SetActive (true);
			// Scroll state is reset each time the panel opens, so it doesn't reopen where it was
			// left.
			m_SpeUIScrollBar.value = 0.0f;
			m_ScrollViewl.ResetPosition ();

		}
		public void hide()
		{
			m_Self.SetActive (false);
		}
		//----------------------------------------
		public void AddRecord(int data)
		{
			sum=0;
			bj=false;
			result=0;
			point=0;

			// Walks from row 18 down to 0 so each row is copied before it is overwritten; the old
			// row 19 is dropped and row 0 is left for the new record.
			for(SetIndex_i=18;SetIndex_i>=0;SetIndex_i--)
			{
				txtRecord_B[SetIndex_i+1].text=txtRecord_B[SetIndex_i].text;
				txtRecord_B[SetIndex_i+1].color=txtRecord_B[SetIndex_i].color;

				txtRecord_P[SetIndex_i+1].text=txtRecord_P[SetIndex_i].text;
				txtRecord_P[SetIndex_i+1].color=txtRecord_P[SetIndex_i].color;
			}

			sum=data;

			if( (sum>>7)>0)
			{
				bj=true;
			}
			else
			{
				bj=false;
			}

			// Example: 0x35 gives flag 0, result (0x20)>>5 = 1 and point 0x15 = 21; 0x80 sets the
			// flag, so the point column shows the BlackJack text whatever the lower bits hold.
			result=(sum&0x60)>>5;
			point=sum&0x1F;

			switch(result)
			{
				case 0://Player
					txtRecord_P[0].text = "勝";
					color.r=1;
					color.g=1;
					color.b=0;
					txtRecord_P[0].color=color;

					break;
				case 1://Dealer
					txtRecord_P[0].text = "負";
					color.r=1;
					color.g=0;
					color.b=0;
					txtRecord_P[0].color=color;

					break;
				default:
					txtRecord_P[0].text = "-";
					color.r=0;
					color.g=1;
					color.b=0;
					txtRecord_P[0].color=color;
				   break;
			}

			if(bj)
			{
				txtRecord_B[0].text = "BlackJack";
				color.r=1;
				color.g=0.7843f;
				color.b=0;
				txtRecord_B[0].color=color;
			}
			else
			{
				txtRecord_B[0].text = point.ToString()+"點";
				
				// Point 0 without the flag is an empty record: the else branch blanks both labels,
				// overriding the result text just written, so a zero value shows nothing.
				if (point<=21 && point!=0)
				{
					color.r=0;
					color.g=1;
					color.b=1;
					txtRecord_B[0].color=color;
				}
				else if(point>21)
				{
					color.r=1;
					color.g=0.6078f;
					color.b=0.2549f;
					txtRecord_B[0].color=color;
				}
				else
				{
					txtRecord_P[0].text = string.Empty;
					txtRecord_B[0].text = string.Empty;
				}
			}
		}

	//------------------------------------------


		public void RefreshRecord(ByteArray data)
		{
			sum=0;
			bj=false;
			result=0;
			point=0;
			SetIndex_i=0;

			// Reads exactly 20 bytes from the stream's current position, the first filling row 0,
			// and decodes each the same way AddRecord does.
			while(SetIndex_i<20)
			{
				sum=data.readUnsignedByte();
				if( (sum>>7)>0)
				{
					bj=true;
				}
				else
				{
					bj=false;
				}

				result=(sum&0x60)>>5;
				point=sum&0x1F;

				switch(result)
				{
					case 0://Player
						txtRecord_P[SetIndex_i].text = "勝";
						color.r=1;
						color.g=1;
						color.b=0;
						txtRecord_P[SetIndex_i].color=color;

						break;
					case 1://Dealer
						txtRecord_P[SetIndex_i].text = "負";
						color.r=1;
						color.g=0;
						color.b=0;
						txtRecord_P[SetIndex_i].color=color;

						break;
					default:
						txtRecord_P[SetIndex_i].text = "-";
						color.r=0;
						color.g=1;
						color.b=0;
						txtRecord_P[SetIndex_i].color=color;
					   break;
				}

				if(bj)
				{
					txtRecord_B[SetIndex_i].text = "BlackJack";
					color.r=1;
					color.g=0.7843f;
					color.b=0;
					txtRecord_B[SetIndex_i].color=color;
				}
				else
				{
					txtRecord_B[SetIndex_i].text = point.ToString()+"點";

					if (point<=21 && point!=0)
					{
						color.r=0;
						color.g=1;
						color.b=1;
						txtRecord_B[SetIndex_i].color=color;
					}
					else if(point>21)
					{
						color.r=1;
						color.g=0.6078f;
						color.b=0.2549f;
						txtRecord_B[SetIndex_i].color=color;
					}
					else
					{
						txtRecord_P[SetIndex_i].text = string.Empty;
						txtRecord_B[SetIndex_i].text = string.Empty;
					}
				}
				SetIndex_i++;
			}
		}
    }
}
