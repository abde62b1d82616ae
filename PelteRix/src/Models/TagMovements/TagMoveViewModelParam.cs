/*
 * Holds scanned items and a flag for moving them individually.
 */
using System;
using System.Collections.Generic;

namespace PelteRix.Models.TagMovements
{
    public class TagMoveViewModelParam
	{
		public List<ScannedItem> ScannedItems { get; set; }
		public Boolean IsIndividually { get; set; }
	}
}
