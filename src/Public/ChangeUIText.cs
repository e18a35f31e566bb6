/*
 * Keeps groups of UILabels under a key name, each paired with a system message number, and
 * rewrites every registered label's text on demand. Add and Replace build or adjust the groups,
 * RemoveByKeyName and Clear drop them, and ChangeUITextData applies the message lookup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Public
{
	public class ChangeUIText
	{
		struct UIAllTextData
		{
			public List<UITextData> AllData;
		}
		public struct UITextData
		{
			public int			m_TextNo;
			public UILabel		m_Label;
		}

		Dictionary<string, UIAllTextData>				m_AllTextData = new Dictionary<string, UIAllTextData>();

		public void Add( string KeyName, UILabel Label, int TextNo )
		{
			this.Add( KeyName, new UITextData(){m_Label=Label ,m_TextNo = TextNo} );
		}

		public void Add( string KeyName, UITextData Data )
		{
			// For an existing key, a label already in the group only gets its number updated;
			// otherwise the entry is appended, so Add keeps one entry per label and key.
			if( m_AllTextData.ContainsKey( KeyName ) == true )
			{
				if( Replace ( KeyName, Data.m_Label, Data.m_TextNo ) == false )
				{
					// UIAllTextData is a struct, but AllData is a list reference, so appending
					// through the copy still changes the stored group.
					m_AllTextData.SingleOrDefault( p=>p.Key.Equals(KeyName) ).Value.AllData.Add( Data );
				}
			}
			else
			{
				UIAllTextData	data	= new UIAllTextData();
				data.AllData	= new List<UITextData>();
				data.AllData.Add( Data );
				m_AllTextData.Add( KeyName, data );
			}
		}

		public bool Replace( string KeyName, UILabel Label, int NewTextNo )
		{
			if( m_AllTextData.ContainsKey( KeyName ) == true )
			{
				var				data		= m_AllTextData.SingleOrDefault( p=>p.Key.Equals(KeyName) );
				int				FindNo		= data.Value.AllData.FindIndex( a=>a.m_Label.Equals(Label) );
				if( FindNo != -1 )
				{
					// List elements are structs, so the entry is copied, changed and written back.
					UITextData a = data.Value.AllData[ FindNo ];
					a.m_TextNo	= NewTextNo;
					data.Value.AllData[ FindNo ] = a;
					return true;
				}
			}
			return false;
		}

		public void Clear()
		{
			m_AllTextData.Clear();
		}

		public bool RemoveByKeyName( string KeyName )
		{
			if( string.IsNullOrEmpty( KeyName ) == true )	return false;

			return m_AllTextData.Remove( KeyName );
		}

		public void ChangeUITextData()
		{
			foreach( var temp in m_AllTextData )
			{ 
				List<UITextData>		checkData	= temp.Value.AllData;
				for(int i = 0; i < checkData.Count; ++i )
				{
					// Literal backslash-n sequences in the message become real line breaks.
					checkData[i].m_Label.text	= Utility.RentetiaUtility.GetSystemMsg( checkData[i].m_TextNo ).Replace( "\\n", "\n" );
				}
			}
		}
	}
}
