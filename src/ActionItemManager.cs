/*
 * Lazily created singleton holding a list of ActionItem references: getInstance builds the single
 * instance on first call, and addItem appends to its list.
 */
using UnityEngine;

using System.Collections.Generic;

public class ActionItemManager{

	List<ActionItem> allActionItem;

	static ActionItemManager _instance = null;

	public void addItem(ActionItem item){

		allActionItem.Add (item);
	}

	public static ActionItemManager getInstance(){

		if (_instance == null) {
			_instance = new ActionItemManager ();
		}
		return _instance;
	}

	public void clearItemSeg(){

	}

	private ActionItemManager(){

		allActionItem = new List<ActionItem> ();
	}
}
