/*
 * Loads the label weights of one label type through a query engine and turns them into cloud
 * items, splitting each label id into a group and a name. The last branch and label list are kept
 * together with their result, so a repeated request returns the cached array without querying
 * again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Labels;
using Telbezo.Data.DataObject.Withs;

namespace Telbezo.Infrastructure.Controls
{
	public class CloudItemsProviderForTags : ICloudItemsProvider
	{
		private readonly ICmdQryEngine _labelEngine;
		private readonly int _labelType;
		/// <summary>
		/// Cache of the last answer, valid for the (branch, label list) pair in _lastQuery.
		/// </summary>
		private CloudItem[] _result;
		private ( Uid?, string ) _lastQuery = ( null , "nix" );

		public CloudItemsProviderForTags( int labelType , ICmdQryEngine labelEngine )
		{
			_labelType = labelType;
			_labelEngine = labelEngine;
			From = DateTime.Today.AddMonths( -1 );
		}

		public DateTime From { get; set; }

		public async Task<IEnumerable<CloudItem>> GetItemsAsync( string? labelList , Uid? branchId = null )
		{
			// Tuple equality compares both parts, so the cache is reused only for an identical
			// branch and label list.
			if( _lastQuery == ( branchId , labelList ) )
				return _result;
			var q = new FindLabelWeightsQuery(_labelType,labelList,branchId);
			// Only label type 3 is limited by the From date, which defaults to one month before
			// today.
			if( _labelType == 3 )
				q.From = From.ToLocalDateEx();
			var ls = await _labelEngine.QueryEx(q);
			// Each LabelId is split at its first LabelHelper.Assign into Group and Name. An id
			// without it gives index -1, an empty Group and the whole id as Name.
			_result = ls.Select( x => new { Label = x , Index = x.LabelId.IndexOf( LabelHelper.Assign ) } )
			            .Select( x => new CloudItem
			                          {
				                          ID = x.Label.LabelId,
				                          Count = x.Label.Weight,
				                          Group = x.Index < 0 ? string.Empty : x.Label.LabelId[ ..x.Index ],
				                          Name = x.Label.LabelId[ ( x.Index + 1 ).. ]
			                          } )
			            .ToArray();
			// The key is stored only after the query has succeeded, so a failed query is tried
			// again on the next call.
			_lastQuery = (branchId, labelList);
			return _result;
		}
	}
}
