/*
 * IAdmanSource requests an ad for an id and a user, with OnSuccess and OnFail events for the
 * outcome.
 */
using UnityEngine;

namespace Adman {	
	public interface IAdmanSource {
		event OnErrorDelegate OnFail;
		event OnSuccessDelegate OnSuccess;
		void Request(AdmanId id, UserId userId, string preview);
	}
}
