using Autodesk.AutoCAD.Runtime;
using System;

namespace Autodesk.AutoCAD.Publishing
{
    /// <summary>
    /// Represents the "AboutToBeginBackgroundPublishing" callback. 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
	public delegate void AboutToBeginBackgroundPublishingEventHandler(
		Object sender,
		AboutToBeginBackgroundPublishingEventArgs e);

    /// <summary>
    /// Represents the "AboutToBeginPublishing" callback. 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
	public delegate void AboutToBeginPublishingEventHandler(
		Object sender,
		AboutToBeginPublishingEventArgs e);

    /// <summary>
    /// Represents the "AboutToEndPublishing" callback. 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
	public delegate void AboutToEndPublishingEventHandler(
		Object sender,
		PublishEventArgs e);

    /// <summary>
    /// Represents the "AboutToMoveFile" callback. 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
	public delegate void AboutToMoveFileEventHandler(
		Object sender,
		PublishEventArgs e);

    /// <summary>
    /// Represents the "BeginAggregation" callback. 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
	public delegate void BeginAggregationEventHandler(
		Object sender,
		BeginAggregationEventArgs e);

    /// <summary>
    /// Represents the "BeginEntity" callback. 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
	public delegate void BeginEntityEventHandler(
		Object sender,
		PublishEntityEventArgs e);

    /// <summary>
    /// Represents the "BeginPublishingSheet" callback. 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
	public delegate void BeginPublishingSheetEventHandler(
		Object sender,
		BeginPublishingSheetEventArgs e);

    /// <summary>
    /// Represents the "BeginSheet" callback. 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
	public delegate void BeginSheetEventHandler(
		Object sender,
		PublishSheetEventArgs e);

    /// <summary>
    /// Represents the "CancelledOrFailedPublishing" callback. 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
	public delegate void CancelledOrFailedPublishingEventHandler(
		Object sender,
		PublishEventArgs e);

    /// <summary>
    /// Represents the "EndEntity" callback. 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
	public delegate void EndEntityEventHandler(
		Object sender,
		PublishEntityEventArgs e);

    /// <summary>
    /// Represents the "EndPublish" callback. 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
	public delegate void EndPublishEventHandler(
		Object sender,
		PublishEventArgs e);

    /// <summary>
    /// Represents the "EndSheet" callback. 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
	public delegate void EndSheetEventHandler(
		Object sender,
		PublishSheetEventArgs e);

    /// <summary>
    /// Represents the "InitPublishOptionsDialog" callback. 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
	public delegate void InitPublishOptionsDialogEventHandler (
		Object sender,
		PublishUIEventArgs e);
}
