/*
 * Holds a localization ident that index list entries use for their label.
 */
using UnityEngine;

public class IndexerElement : MonoBehaviour
{
	#region fields
	
	[SerializeField]
	private string m_locaIdent = string.Empty;
	
	#endregion
	#region properties
	
	public string LocaIdent
	{
		get
		{
			return m_locaIdent;
		}
	}
	#endregion
}
