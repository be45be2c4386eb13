using System;
using System.Collections.Generic;

namespace JsonFx.Json
{
	/// <summary>
	/// Default implementation of <see cref="IDataReaderProvider"/>.
	/// </summary>
	public class DataReaderProvider : IDataReaderProvider
	{
		#region Fields

		/// <summary>
		/// Keys compare case-insensitively, so "Application/JSON" finds a reader registered as
		/// "application/json".
		/// </summary>
		private readonly IDictionary<string, IDataReader> ReadersByMime = new Dictionary<string, IDataReader>(StringComparer.OrdinalIgnoreCase);
		#endregion

		#region Constructors

		/// <summary>
		/// Creates a new instance of the DataReaderProvider class.
		/// </summary>
		/// <param name="readers"></param>
		public DataReaderProvider(IEnumerable<IDataReader> readers)
		{
			if (readers != null)
			{
				foreach (IDataReader reader in readers)
				{
					// A reader without a content type could never be found, so it is skipped.
					if (String.IsNullOrEmpty(reader.ContentType))
					{
						continue;
					}

					// A later reader with the same content type replaces the earlier one.
					this.ReadersByMime[reader.ContentType]= reader;
				}
			}
		}
		#endregion

		#region IDataReaderProvider Members

		/// <summary>
		/// Getter to retrieve preferred IDataReader for given mime type.
		/// </summary>
		/// <param name="contentTypeHeader"></param>
		/// <returns></returns>
		public IDataReader Find(string contentTypeHeader)
		{
			string mimeType = DataWriterProvider.ParseMediaType(contentTypeHeader);

			if (this.ReadersByMime.ContainsKey(mimeType))
			{
				return this.ReadersByMime[mimeType];
			}

			// Null when no reader is registered for the parsed media type.
			return null;
		}

		#endregion
	}
}
