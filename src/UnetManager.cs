using UnityEngine;
using UnityEngine.Networking;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking.Match;

/// <summary>
/// NetworkManager that stores caller callbacks for client start, client stop and automatic
/// join-or-create matchmaking.
/// </summary>
public class UnetManager : NetworkManager
{
	#region Delegates
	private Action<NetworkClient> onStartClient;
	private Action onStopClient;
	private Action<bool> onCreateOrJoinGame;
	#endregion

	#region Properties
	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>The instance.</value>
	public static UnetManager instance => NetworkManager.singleton as UnetManager;
	#endregion

	#region Public Methods
	/// <summary>
	/// Starts the client.
	/// </summary>
	/// <param name="onStartClient">On start client.</param>
	public void StartClient(Action<NetworkClient> onStartClient)
	{
		// Stored before starting so OnStartClient can call it; a later call replaces it.
		this.onStartClient = onStartClient;

		base.StartClient();
	}

	/// <summary>
	/// Stops the client.
	/// </summary>
	/// <param name="onStopClient">On stop client.</param>
	public void StopClient(Action onStopClient)
	{
		this.onStopClient = onStopClient;

		base.StopClient();
	}

	/// <summary>
	/// Restarts the client.
	/// </summary>
	public void RestartClient()
	{
		// The client starts again only after OnStopClient has run this callback.
		this.StopClient(() =>
		{
			// Calls the base directly, so the previously stored start callback is kept.
			base.StartClient();
		});
	}
	#endregion

	#region Overrides
	/// <summary>
	/// Raises the start client event.
	/// </summary>
	/// <param name="client">Client.</param>
	public override void OnStartClient(NetworkClient client)
	{
		Debug.Log("Client started.");

		base.OnStartClient(client);

		if (this.onStartClient != null)
		{
			this.onStartClient(client);
		}
	}

	/// <summary>
	/// Raises the stop client event.
	/// </summary>
	public override void OnStopClient()
	{
		Debug.Log("Client stopped.");

		base.OnStopClient();

		if (this.onStopClient != null)
		{
			// Runs once: a later stop through another path does not run it again.
			Action onStopClient = this.onStopClient;
			this.onStopClient = null;
			onStopClient();
		}
	}
	#endregion

	#region Coroutines
	/// <summary>
	/// Creates or joins the game.
	/// </summary>
	/// <param name="onCreateOrJoinGame">On create or join game.</param>
	public IEnumerator CreateOrJoinGame(Action<bool> onCreateOrJoinGame = null)
	{
		// Matchmaking calls need a match maker, so one is started on first use.
		if (this.matchMaker == null)
		{
			this.StartMatchMaker();
		}

		this.onCreateOrJoinGame = onCreateOrJoinGame;

		// Lists up to 20 matches on page 0 with no name filter, public ones only; the result goes
		// to OnMatchListForAutoJoinGame.
		yield return this.matchMaker.ListMatches
            (
                0,
                20,
                string.Empty,
                true,
                0,
                0,
                this.OnMatchListForAutoJoinGame
            );
	}

	/// <summary>
	/// 가능한 게임 목록이 조회되었을 때 처리한다.
	/// </summary>
	private void OnMatchListForAutoJoinGame(bool success, string extendedInfo, List<MatchInfoSnapshot> matchList)
	{
		Debug.Log("OnMatchList: success=" + success + ", matchList.Count=" + (matchList != null ? matchList.Count : 0));

		// Forwards to the base so its own match-list handling still runs.
		this.OnMatchList(success, extendedInfo, matchList);

		// Joins the first listed match; on failure or an empty list, a new match is created
		// instead.
		if (success && matchList.Count > 0)
		{
			this.matchName = matchList[0].name;
			// matchName and matchSize (its capacity) are taken from the match being joined.
			this.matchSize = (uint)matchList[0].maxSize;

			this.matchMaker.JoinMatch
            (
                matchList[0].networkId,
                string.Empty,
                string.Empty,
                string.Empty,
                0,
                0,
                this.OnMatchJoinedAuto
            );
		}
		else
		{
			// Creates a public match with the current matchName and matchSize.
			this.matchMaker.CreateMatch
            (
                this.matchName,
                this.matchSize,
                true,
                string.Empty,
                string.Empty,
                string.Empty,
                0,
                0,
                this.OnMatchCreateAuto
            );
		}
	}

	/// <summary>
	/// 매치가 생성되었을 때 처리한다.
	/// </summary>
	/// <param name="success">If set to <c>true</c> success.</param>
	/// <param name="extendedInfo">Extended info.</param>
	/// <param name="matchInfo">Match info.</param>
	private void OnMatchCreateAuto(bool success, string extendedInfo, MatchInfo matchInfo)
	{
		Debug.Log("OnMatchCreate: success=" + success);

		this.OnMatchCreate(success, extendedInfo, matchInfo);

        // The callback argument means created (true) rather than joined (false).
        if(this.onCreateOrJoinGame != null)
        {
            this.onCreateOrJoinGame(true);
        }
	}

	/// <summary>
	/// 매치에 참여했을 때 처리한다.
	/// </summary>
	/// <param name="success">If set to <c>true</c> success.</param>
	/// <param name="extendedInfo">Extended info.</param>
	/// <param name="matchInfo">Match info.</param>
	private void OnMatchJoinedAuto(bool success, string extendedInfo, MatchInfo matchInfo)
	{
		Debug.Log("OnMatchJoined: success=" + success);

		this.OnMatchJoined(success, extendedInfo, matchInfo);

		if (this.onCreateOrJoinGame != null)
		{
			this.onCreateOrJoinGame(false);
		}
	}
	#endregion
}
