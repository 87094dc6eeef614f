/*
 * Binds log entries to RecyclerView rows. Each row shows a marker coloured by level, the timestamp
 * in full date and time, and the message. A row reports a click only by its adapter position. The
 * adapter turns that position back into the entry from its current list and passes it to the
 * listener given in the constructor. SetItems replaces the whole list and redraws every row.
 */
using System;
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using LSRetail.Omni.Domain.DataModel.Pos.Log;
using Presentation.Utils;
using ViewUtils = Presentation.Utils.Utils.ViewUtils;

namespace Presentation.Activities.Log
{
	using Log = LSRetail.Omni.Domain.DataModel.Pos.Log.Log;

	public class LogAdapter : RecyclerView.Adapter
	{
		private Action<Log> itemClickedListener;
		/// <summary>
		/// Null until SetItems is first called; ItemCount treats null as an empty list.
		/// </summary>
		private List<Log> items;

		public LogAdapter(Action<Log> itemClickedListener)
		{
			this.itemClickedListener = itemClickedListener;
		}

		public void SetItems(List<Log> items)
		{
			// The list is kept by reference, so the caller's later changes show up only after
			// another notify call.
			this.items = items;
			NotifyDataSetChanged();
		}

		public override int ItemCount
		{
			get
			{
				return items == null ? 0 : items.Count;
			}
		}

		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{
			// Null entries are skipped during binding and leave the row's previous content in
			// place.
			var item = items[position];
			var logViewHolder = holder as LogViewHolder;

			if (item != null && logViewHolder != null)
			{
				logViewHolder.Type.SetBackgroundResource(GetItemTypeColor(item.LogLevel));
				// "F" is the full date/time pattern: long date plus long time in the current
				// culture.
				logViewHolder.ItemTitle.Text = item.TimeStamp.ToString("F");
				logViewHolder.ItemBody.Text = item.Message;
			}
		}

		/// <summary>
		/// Warning and Error get their own colours, and every other level, Debug included, falls to
		/// the default colour.
		/// </summary>
		private int GetItemTypeColor(LogLevel logLevel)
		{
			switch (logLevel)
			{
				case LogLevel.Warning:
					return Resource.Color.log_warning;
				case LogLevel.Error:
					return Resource.Color.log_error;
				default:
					return Resource.Color.log_default;
			}
		}

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			var view = ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.itemlist_log, parent, true);
			// The click callback reads the items field when the click happens, not when the view
			// is created, so it always indexes the list that is current.
			return new LogViewHolder(view, position =>
			{
				var item = items[position];
				if (itemClickedListener != null && item != null)
					itemClickedListener(item);
			});
		}

		private class LogViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
		{
			private Action<int> itemClicked;
			public View Type { get; private set; }
			public TextView ItemTitle { get; private set; }
			public TextView ItemBody { get; private set; }

			public LogViewHolder(View itemView, Action<int> itemClicked) : base(itemView)
			{
				Type = itemView.FindViewById<View>(Resource.Id.viewType);
				ItemTitle = itemView.FindViewById<TextView>(Resource.Id.tvTitle);
				ItemBody = itemView.FindViewById<TextView>(Resource.Id.tvBody);
				this.itemClicked = itemClicked;
				itemView.SetOnClickListener(this);
			}

			public void OnClick(View v)
			{
				// AdapterPosition is negative while a row has no valid position, such as during
				// removal or a pending layout. The guard keeps the callback from indexing the list
				// with it.
				if (AdapterPosition >= 0)
					itemClicked(AdapterPosition);
			}
		}
	}
}
