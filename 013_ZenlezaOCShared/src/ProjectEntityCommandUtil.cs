/*
 * Extension methods that drive a project's lifecycle. StartProject runs a fixed sequence: token,
 * create, purpose checks, default purposes, start and an auto-close pass. AutoCloseAll repeatedly
 * scans the visible activities, closes those allowed to auto-close, and returns the first activity
 * that stops progress. GetNextActivity is that same call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using Zenleza.OC.Shared.Linq;

namespace Zenleza.OC.Shared
{

  public static class ProjectEntityCommandUtil
  {
    #region Public Methods

    /// <summary>
    /// Stamps the modification time in UTC.
    /// </summary>
    public static void TouchModifiedDate(this IProject project)
    {
      project.DateModified = DateTime.UtcNow;
    }

    /// <summary>
    /// The steps run in this order: the token is assigned before Create, purpose rules and default
    /// purposes are applied before Start, and the auto-close pass runs only after the project has
    /// started.
    /// </summary>
    public static void StartProject(this IProject project)
    {
      project.EnsureTokenInitialized();
      project.Create();
      project.EnsurePurposeRulesObeyedForAllItems();
      project.EnsureDefaultPurposesAdded();
      project.Start();
      project.AutoCloseAll();
    }

    private static void EnsureTokenInitialized(this IProject project)
    {
      // Only an empty token is replaced, so a project that already has one keeps it.
      if (project.Token == Guid.Empty)
      {
        project.Token = Guid.NewGuid();
      }
    }

    /// <summary>
    /// Collects the project and all of its descendants through SelectRecursive, then calls
    /// CheckPurposes on each item, starting with the project.
    /// </summary>
    private static void EnsurePurposeRulesObeyedForAllItems(this IProject project)
    {
      List<IItemBase> items = new List<IItemBase>();

      // Initialize list of items with project.
      items.Add(project);
      items.AddRange(
      project.Children.Cast<IItemBase>().SelectRecursive(
        delegate(IItemBase p)
        {
          return p.Children.Cast<IItemBase>();
        }));

      items.ForEach(
        delegate(IItemBase p)
        {
          p.CheckPurposes();
        });
    }

    private static void EnsureDefaultPurposesAdded(this IProject project)
    {
      string defaultPurposeNames = project.DefaultPurposes;

      if (defaultPurposeNames == null)
      {
        return;
      }

      // Comma-separated list with each entry trimmed before lookup, so "Review, Approval" looks up
      // "Review" and "Approval"; names whose lookup yields null are skipped.
      string[] purposeNames = defaultPurposeNames.Split(',');

      foreach (string purposeName in purposeNames)
      {
        IPurpose purpose = (IPurpose)project.ProjectPurposes[purposeName.Trim()];
        
        if (purpose != null)
        {
          purpose.Add();
        }
      }
    }

    public static IItemBase GetNextActivity(this IProject project)
    {
      return project.AutoCloseAll();
    }

    public static IItemBase AutoCloseAll(this IProject project)
    {
      List<IItemBase> visitedActivities = new List<IItemBase>();
      List<IItemBase> activities;
      IItemBase stopActivity = null;

      bool proceed;

      do
      {
        activities = new List<IItemBase>(
          project.GetVisibleActivityActivities());

        // Remove already visited activities.
        foreach (IItemBase visitedActivity in visitedActivities)
        {
          // Removing visited activities means each activity is handled at most once across all
          // passes, which bounds the loop.
          if(activities.Contains(visitedActivity))
          {
            activities.Remove(visitedActivity);
          }
        }

        if (activities.Count < 1)
        {
          break;
        }

        // A pass that met at least one auto-closable activity triggers another pass, because
        // closing can make new activities visible. The loop ends after a pass with no eligible
        // activity, or when no unvisited activity remains.
        proceed = false;

        foreach (IItemBase activity in activities)
        {
          visitedActivities.Add(activity);

          if (ItemBaseNavigator.GetEffectiveAutoCloseIfPossible(activity))
          {
            activity.AttemptAutocloseInterview();

            // stopActivity is the first activity that stays open after an attempt or is not
            // eligible, and later ones never replace it. For example, if A closes, B is not
            // eligible and C stays open, B is returned. The result is null when every activity
            // closed.
            if (activity.Status != ItemBaseStatus.StClosed && stopActivity == null)
            {
              stopActivity = activity;
            }

            proceed = true;
          }
          else if(stopActivity == null)
          {
            stopActivity = activity;
          }
        }
      } while (proceed);

      return stopActivity;
    }

    #endregion Public Methods
  }
}
