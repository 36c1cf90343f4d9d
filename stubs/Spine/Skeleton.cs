// Stands in for Spine's Skeleton: keeps which attachment each slot shows.
using System.Collections.Generic;

namespace Spine {

	public class Skeleton {

		Dictionary<string, string> attachments = new Dictionary<string, string>();

		// A null attachmentName empties the slot.
		public void SetAttachment(string slotName, string attachmentName) {
			attachments[slotName] = attachmentName;
		}

		// Host-readable: the attachment the slot shows, or null.
		public string GetAttachment(string slotName) {
			string attachmentName;
			attachments.TryGetValue(slotName, out attachmentName);
			return attachmentName;
		}
	}
}
