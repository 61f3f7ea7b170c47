namespace MelviRix.Data.Core
{
	public class ChannelInfo
	{
		public int no;
	}

	public class TagInfo
	{
		public string tagComment;
		public int index;
		public int deciPos;
		public ChannelInfo channelInfo = new ChannelInfo();
	}

	public class DataChannel
	{
		private readonly TagInfo tag;

		public DataChannel( TagInfo tag, bool dataStatusExist )
		{
			this.tag = tag;
			DataStatusExist = dataStatusExist;
		}

		public bool DataStatusExist { get; private set; }

		public TagInfo GetTagInfo()
		{
			return tag;
		}

		public int GetDeciPos()
		{
			return tag.deciPos;
		}
	}

	/// <summary>
	/// A reading for a grid cell: empty until value is set, then the value with deciPos decimals,
	/// and with showStatus a non-zero status in hex after it.
	/// </summary>
	public class DataValue
	{
		public double? value;
		public ushort status;
		public bool showStatus;
		public int deciPos;

		public override string ToString()
		{
			if ( value == null )
				return "";
			string text = value.Value.ToString( "F" + deciPos );
			if ( showStatus && status != 0 )
				text += " " + status.ToString( "X4" );
			return text;
		}
	}
}
