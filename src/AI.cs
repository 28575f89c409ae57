/*
 * Runs a computer-controlled Actor through its AIMove and AIController components. Dying turns
 * both off and reviving turns them back on. After death it waits one second, then either revives
 * or restarts. Movement requests go to the agent, or to Move directly when the offset is small.
 * Sneaking hides the UI, role children and effects, and fades the map marker.
 */
using System.Collections;
using UnityEngine;

public class AI : Actor
{
    // variables
    public int        grade = 1;
    
    private AIMove    agent;
    private AIController controller;


    private float freezeTime;

	/// <summary>
	/// Seconds waited after death before Revive or Restart runs.
	/// </summary>
	private const float reviveDelay = 1f;

    // overrides
    protected override void OnAwake()
    {
        base.OnAwake();

        this.agent = GetComponent<AIMove>();
        this.controller = GetComponent<AIController>();

        this.nickname = GameManager.instance.randomNickname;
    }

    protected override void UpdateRolesByType()
    {
        base.UpdateRolesByType();

        this.mapMarkerRenderer.color = this.roleColor;
    }

    protected override void OnDying()
    {
        base.OnDying();
        // Switching both off stops pathing and decisions while dying; OnRevive is what switches
        // them back on.
        this.agent.enabled = false;
        this.controller.enabled = false;
    }

    protected override void OnDead()
    {
        base.OnDead();

		// Integer Random.Range excludes its upper bound, so this yields 0 or 1: about half of
		// deaths revive, the rest restart.
		if (UnityEngine.Random.Range(0, 2) > 0)
		{
			StartCoroutine(ReviveDelayed(reviveDelay));
		}
		else
		{
			StartCoroutine(RestartDelayed(reviveDelay));
		}

    }

    protected override void OnRevive()
    {
        base.OnRevive();

        this.agent.enabled = true;
        this.controller.enabled = true;
    }

	private IEnumerator ReviveDelayed(float delay)
	{
		yield return new WaitForSeconds(delay);
		Revive();
	}
	private IEnumerator RestartDelayed(float delay)
	{
		yield return new WaitForSeconds(delay);
		Restart();
	}

    // functions
    public void TryMove(Vector3 offset)
    {
        // Requests are ignored while the agent is disabled, which is the case from OnDying until
        // OnRevive.
        if (this.controllable && this.agent.enabled)
        {
            offset = offset.NewY(0f);

            // An offset with a magnitude of 0.3, for example, skips the agent and goes to Move
            // with a warning; 0.5 or more becomes a destination relative to the current position.
            if (offset.magnitude < 0.5f)
            {
                Debug.LogWarning("offset is to small: " + offset.magnitude);
                this.Move(offset);
            }
            else
            {
                this.agent.SetDestination(this.transform.position + offset);
            }
        }
    }

    public override void StartSneak()
    {
        base.StartSneak();

        this.SetUIActive(false);
        this.role.SetActiveAllChildren(false, false);
        this.effects.gameObject.SetActive(false);
        iTween.FadeTo(this.mapMarkerRenderer.gameObject, 0f, 0.5f);
    }

    /// <summary>
    /// Restores the visuals in the reverse order of StartSneak before calling the base.
    /// </summary>
    public override void StopSneak()
    {
        this.SetUIActive(true);
        iTween.FadeTo(this.mapMarkerRenderer.gameObject, 1f, 0.5f);
        this.role.SetActiveAllChildren(true, false);
        this.effects.gameObject.SetActive(true);

        base.StopSneak();
    }
}
