/*
 * Bridges native editor callbacks into managed objects through 8-byte slots in native blocks that
 * hold GCHandle values. The Alloc, Set, Get and Free helpers manage each slot: Alloc creates a
 * handle with a null target, Set points it at a managed object, Get reads it back with a cast, and
 * Free releases it and zeroes the slot. Reactor callbacks take the Editor from the slot at the
 * start of the reactor block, test one single-bit flag per event, rebuild prompt options or
 * results from the host's raw pointers, and fire the matching Editor event. Point filters, point
 * monitors, jigs and transients follow the same path: the native side calls in with a block, the
 * code reads the managed handler or jig from its slot and invokes it, then maps the outcome back
 * to a native status or bool. The buffer helpers copy raw memory after size checks. A slot must be
 * allocated before any Set or Get and freed once, because a zeroed slot makes a later read or free
 * throw.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
	internal static unsafe void NotifyRollover(Autodesk.AutoCAD.EditorInput.AcMgRolloverReactor* reactor)
	{
		// Only reinterprets the reactor pointer as an AcEdSSGetFilter pointer and passes it to
		// ddo; nothing is checked or converted here.
		ddo((AcEdSSGetFilter*)reactor);
	}

	/// <summary>
	/// Empty body: the selection data, points and service pointer the host passes are neither read
	/// nor written, so the host's selection stays as it was.
	/// </summary>
	internal static unsafe void OnSelectionSetInput(Autodesk.AutoCAD.EditorInput.AcMgInputContextReactor* reactor, int ssgetFlags, int ssgetMode, AcEdSelectionSetService* service, AdsNameList* selectionSet, resbuf* rbPoints)
	{
	}

	internal static unsafe void OnSelectionSetInputWithRemoval(Autodesk.AutoCAD.EditorInput.AcMgInputContextReactor* reactor, int ssgetFlags, int ssgetMode, AcEdSelectionSetService* service, AdsNameList* selectionSet, resbuf* rbPoints, ProgressInfo* removeIndexes, RemoveSubentIndexList* removeSubentIndexes)
	{
	}

	/// <summary>
	/// Reads the first 8 bytes at the handle as a GCHandle value and returns its target cast to
	/// Editor. A zero slot makes the IntPtr-to-GCHandle conversion throw InvalidOperationException,
	/// a target of another type throws InvalidCastException, and a handle whose target is null
	/// returns null. Reactor callbacks cast the reactor pointer itself, so the editor slot must sit
	/// at offset 0 of the reactor block.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe Autodesk.AutoCAD.EditorInput.Editor GetEditor(EditorHandle* handle)
	{
		nint handlePtr = new IntPtr(*(long*)handle);
		GCHandle gcHandle = (GCHandle)handlePtr;
		return (Autodesk.AutoCAD.EditorInput.Editor)gcHandle.Target;
	}

	/// <summary>
	/// Frees the handle, which lets the editor be collected, then writes zero into the slot. A
	/// second call on the same slot then throws at the conversion instead of freeing a handle value
	/// that may have been handed out again.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeEditorHandle(EditorHandle* handle)
	{
		nint handlePtr = new IntPtr(*(long*)handle);
		GCHandle gcHandle = (GCHandle)handlePtr;
		gcHandle.Free();
		*(long*)handle = 0L;
	}

	/// <summary>
	/// Sizes are counted in 4-byte elements: with nBufLen 10 and nCount 3, the destination offers
	/// 40 bytes and 12 bytes are copied. The call does nothing when nCount is zero or negative.
	/// With bSameBuffer, the copy goes through CopyBytesChecked, whose memmove tolerates
	/// overlapping ranges; otherwise bra receives the same four arguments.
	/// </summary>
	internal static unsafe void CopyInt32Buffer(int* pDest, int nBufLen, int* pSource, int nCount, [MarshalAs(UnmanagedType.U1)] bool bSameBuffer)
	{
		if (nCount > 0)
		{
			if (bSameBuffer)
			{
				CopyBytesChecked((void*)pDest, (ulong)nBufLen * 4ul, (void*)pSource, (ulong)nCount * 4ul);
			}
			else
			{
				bra((void*)pDest, (ulong)nBufLen * 4ul, (void*)pSource, (ulong)nCount * 4ul);
			}
		}
	}

	/// <summary>
	/// Same body as CopyInt32Buffer: 4 bytes per element, skipped when nCount is zero or less, and
	/// the overlap-tolerant path when bSameBuffer is true.
	/// </summary>
	internal static unsafe void CopyInt32BufferChecked(int* pDest, int nBufLen, int* pSource, int nCount, [MarshalAs(UnmanagedType.U1)] bool bSameBuffer)
	{
		if (nCount > 0)
		{
			if (bSameBuffer)
			{
				CopyBytesChecked((void*)pDest, (ulong)nBufLen * 4ul, (void*)pSource, (ulong)nCount * 4ul);
			}
			else
			{
				bra((void*)pDest, (ulong)nBufLen * 4ul, (void*)pSource, (ulong)nCount * 4ul);
			}
		}
	}

	/// <summary>
	/// The selection-filter callbacks from here through OnSsGetSubSelectionSet have empty bodies.
	/// None of them reads its arguments or writes through its list, path, point or status pointers,
	/// so the host's data passes through unchanged.
	/// </summary>
	internal static unsafe void OnHighlightPaths(AcEdSSGetFilter* filter, SubEntityPathList* subEntityPaths, SubEntityPathList* highlightPaths)
	{
	}

	internal static unsafe void OnSubentityHighlight(AcEdSSGetFilter* filter, AcDbFullSubentPath* subEntityPath, AcDbFullSubentPath* highlightPath)
	{
	}

	internal static unsafe void OnSubentityHighlightPaths(AcEdSSGetFilter* filter, AcDbFullSubentPath* subEntityPath, SubEntityPathList* highlightPaths)
	{
	}

	internal static unsafe void OnSsGetPrompt(AcEdSSGetFilter* filter, char* selectionMethod)
	{
	}

	internal static unsafe void OnSsGetMessage(AcEdSSGetFilter* filter, char* selectionMethod)
	{
	}

	internal static unsafe void OnSsGetPointPicked(AcEdSSGetFilter* filter, Acad.PromptStatus returnStatus, AcDbObjectId* pickedEntity, AcGePoint3d* pickedPoint, TransformResult* xformres, resbuf** refstkres, AcEdSelectionSetService* service)
	{
	}

	internal static unsafe void OnSsGetEntityPicked(AcEdSSGetFilter* filter, Acad.PromptStatus returnStatus, AcDbObjectId* pickedEntity, AcGePoint3d* pickedPoint, AcEdSelectionSetService* service)
	{
	}

	internal static unsafe void OnSsGetSetFlags(AcEdSSGetFilter* filter, Acad.PromptStatus returnStatus, int ssgetFlags, AcEdSelectionSetService* service, AdsNameList* selectionSet)
	{
	}

	internal static unsafe void OnSsGetFullSelection(AcEdSSGetFilter* filter, int ssgetFlags, int ssgetMode, AcEdSelectionSetService* service, AdsNameList* selectionSet, resbuf* rbPoints, ProgressInfo* removeIndexes, RemoveSubentIndexList* removeSubentIndexes)
	{
	}

	internal static unsafe void OnSsGetSelectionPoints(AcEdSSGetFilter* filter, int ssgetFlags, int ssgetMode, AcEdSelectionSetService* service, AdsNameList* selectionSet, resbuf* rbPoints)
	{
	}

	internal static unsafe void OnSsGetSubSelection(AcEdSSGetFilter* filter, int ssgetFlags, AcEdSelectionSetService* service, AdsNameList* selectionSet, AdsNameList* subSelectionSet, ProgressInfo* removeIndexes, RemoveSubentIndexList* removeSubentIndexes)
	{
	}

	internal static unsafe void OnSsGetSubSelectionSet(AcEdSSGetFilter* filter, int ssgetFlags, AcEdSelectionSetService* service, AdsNameList* selectionSet, AdsNameList* subSelectionSet)
	{
	}

	/// <summary>
	/// The input-context callbacks from here through OnPointPromptCancel have empty bodies.
	/// Out-style pointers such as value, point and keyword are left exactly as the host set them.
	/// </summary>
	internal static unsafe void OnInputPoint(AcEdInputContextReactor* reactor, AcGePoint3d* point)
	{
	}

	internal static unsafe void OnInputStart(AcEdInputContextReactor* reactor)
	{
	}

	internal static unsafe void OnInputEnd(AcEdInputContextReactor* reactor)
	{
	}

	internal static unsafe void OnInputDirection(AcEdInputContextReactor* reactor, Acad.PromptStatus returnStatus, AcGePoint3d* point, AcGeVector3d* direction)
	{
	}

	internal static unsafe void OnInputKeyword(AcEdInputContextReactor* reactor, char* message)
	{
	}

	internal static unsafe void OnSelectionSetPrompt(AcEdInputContextReactor* reactor, Acad.PromptStatus returnStatus, AdsNameList* selectionSet)
	{
	}

	internal static unsafe void OnPromptWithResult(AcEdInputContextReactor* reactor, char* message, int flags, char* keywords, char* displayKeywords, PromptKeywordList* keywordList, resbuf* filter)
	{
	}

	internal static unsafe void OnEntityPicked(AcEdInputContextReactor* reactor, Acad.PromptStatus returnStatus, AcDbObjectId entityId, AcGePoint3d* pickedPoint, AcGeMatrix3d* transform, resbuf* containers, char* keyword)
	{
	}

	internal static unsafe void OnStringPrompt(AcEdInputContextReactor* reactor, char* message, [MarshalAs(UnmanagedType.U1)] bool useBasePoint, int flags, char* keywords)
	{
	}

	internal static unsafe void OnObjectPicked(AcEdInputContextReactor* reactor, Acad.PromptStatus returnStatus, AcDbObjectId* entityId, AcGePoint3d* pickedPoint, char* keyword)
	{
	}

	internal static unsafe void OnTextPrompt(AcEdInputContextReactor* reactor, char* message, int flags, char* keywords)
	{
	}

	internal static unsafe void OnDistancePrompt(AcEdInputContextReactor* reactor, Acad.PromptStatus returnStatus, double* value, char** keyword)
	{
	}

	internal static unsafe void OnDoubleInput(AcEdInputContextReactor* reactor, double* value, char* message, int flags, char* keywords)
	{
	}

	internal static unsafe void OnColorPrompt(AcEdInputContextReactor* reactor, Acad.PromptStatus returnStatus, AcCmColor* color, char** keyword)
	{
	}

	internal static unsafe void OnIntegerPrompt(AcEdInputContextReactor* reactor, Acad.PromptStatus returnStatus, int* value, char** keyword)
	{
	}

	internal static unsafe void OnColorInput(AcEdInputContextReactor* reactor, AcCmColor* color, char* message, int flags, char* keywords)
	{
	}

	internal static unsafe void OnIntegerInput(AcEdInputContextReactor* reactor, int* value, char* message, int flags, char* keywords)
	{
	}

	internal static unsafe void OnIntegerKeywordPrompt(AcEdInputContextReactor* reactor, Acad.PromptStatus returnStatus, int* value, char** keyword)
	{
	}

	internal static unsafe void OnIntegerKeywordInput(AcEdInputContextReactor* reactor, int* value, char* message, int flags, char* keywords)
	{
	}

	internal static unsafe void OnKeywordPrompt(AcEdInputContextReactor* reactor, Acad.PromptStatus returnStatus, char** keyword)
	{
	}

	internal static unsafe void OnKeywordInput(AcEdInputContextReactor* reactor, char* message, int flags, char* keywords)
	{
	}

	internal static unsafe void OnStringResult(AcEdInputContextReactor* reactor, Acad.PromptStatus returnStatus, char* result)
	{
	}

	internal static unsafe void OnStringInput(AcEdInputContextReactor* reactor, char* message, int flags)
	{
	}

	internal static unsafe void OnAnglePrompt(AcEdInputContextReactor* reactor, Acad.PromptStatus returnStatus, double* value, char** keyword)
	{
	}

	internal static unsafe void OnPointPromptDisplay(AcEdInputContextReactor* reactor, AcGePoint3d* basePoint, char* message, int flags, char* keywords)
	{
	}

	internal static unsafe void OnPointPrompt(AcEdInputContextReactor* reactor, Acad.PromptStatus returnStatus, AcGePoint3d* point, char** keyword)
	{
	}

	internal static unsafe void OnPointPromptTrack(AcEdInputContextReactor* reactor, AcGePoint3d* basePoint, char* message, int flags, char* keywords)
	{
	}

	internal static unsafe void OnAnglePromptDisplay(AcEdInputContextReactor* reactor, Acad.PromptStatus returnStatus, double* value, char** keyword)
	{
	}

	internal static unsafe void OnPointPromptRubber(AcEdInputContextReactor* reactor, AcGePoint3d* basePoint, char* message, int flags, char* keywords)
	{
	}

	internal static unsafe void OnAnglePromptTrack(AcEdInputContextReactor* reactor, Acad.PromptStatus returnStatus, double* value, char** keyword)
	{
	}

	internal static unsafe void OnPointPromptFinish(AcEdInputContextReactor* reactor, AcGePoint3d* basePoint, char* message, int flags, char* keywords)
	{
	}

	internal static unsafe void OnAnglePromptFinish(AcEdInputContextReactor* reactor, Acad.PromptStatus returnStatus, double* value, char** keyword)
	{
	}

	internal static unsafe void OnPointPromptSnap(AcEdInputContextReactor* reactor, AcGePoint3d* basePoint, char* message, int flags, char* keywords)
	{
	}

	internal static unsafe void OnPointPromptResult(AcEdInputContextReactor* reactor, Acad.PromptStatus returnStatus, AcGePoint3d* point, char** keyword)
	{
	}

	internal static unsafe void OnPointPromptCancel(AcEdInputContextReactor* reactor, AcGePoint3d* basePoint, char* message, int flags, char* keywords)
	{
	}

	/// <summary>
	/// The project's input context reactor, whose slot holds the Editor. Before a prompt the host
	/// passes the prompt's message, keywords and base point, from which the options of the
	/// Prompting* event are rebuilt; after it, the status and the answer, from which the result of
	/// the Prompted* event is built. An event is forwarded only while its flag is set.
	/// </summary>
	internal static unsafe void OnInputContextPromptBegin(Autodesk.AutoCAD.EditorInput.AcMgInputContextReactor* reactor, AcEdPromptKind kind, char* message, char* keywords, AcGePoint3d* basePoint)
	{
		// Looked up before the switch, so the lookup runs even when no event will fire; a zero
		// editor slot throws here.
		Autodesk.AutoCAD.EditorInput.Editor editor = GetEditor((EditorHandle*)reactor);
		// A null message gives an empty string rather than null, so every options object receives
		// text.
		string text = new string(message);
		// Kinds outside these ten cases fire nothing. Each case tests its own single-bit mask, and
		// the Prompting bit of a kind is the lower of the pair whose upper bit its Prompted event
		// uses in OnInputContextPromptEnd: 1 and 2 for points, 4 and 8 for angles, 256 and 512 for
		// corners.
		switch (kind)
		{
			case AcEdPromptKind.kPoint:
				if (ReactorWants(reactor, 1L))
					editor.FirePromptingForPoint(new Autodesk.AutoCAD.EditorInput.PromptPointOptionsEventArgs(WithKeywords(new Autodesk.AutoCAD.EditorInput.PromptPointOptions(text), keywords)));
				break;
			// Only the corner case dereferences basePoint, so corner prompts need a non-null base
			// point; other kinds ignore it.
			case AcEdPromptKind.kCorner:
				if (ReactorWants(reactor, 256L))
					editor.FirePromptingForCorner(new Autodesk.AutoCAD.EditorInput.PromptPointOptionsEventArgs(WithKeywords(new Autodesk.AutoCAD.EditorInput.PromptCornerOptions(text, new Autodesk.AutoCAD.Geometry.Point3d(basePoint->x, basePoint->y, basePoint->z)), keywords)));
				break;
			case AcEdPromptKind.kAngle:
				if (ReactorWants(reactor, 4L))
					editor.FirePromptingForAngle(new Autodesk.AutoCAD.EditorInput.PromptAngleOptionsEventArgs(WithKeywords(new Autodesk.AutoCAD.EditorInput.PromptAngleOptions(text), keywords)));
				break;
			case AcEdPromptKind.kDistance:
				if (ReactorWants(reactor, 16L))
					editor.FirePromptingForDistance(new Autodesk.AutoCAD.EditorInput.PromptDistanceOptionsEventArgs(WithKeywords(new Autodesk.AutoCAD.EditorInput.PromptDistanceOptions(text), keywords)));
				break;
			case AcEdPromptKind.kString:
				if (ReactorWants(reactor, 4096L))
					editor.FirePromptingForString(new Autodesk.AutoCAD.EditorInput.PromptStringOptionsEventArgs(WithKeywords(new Autodesk.AutoCAD.EditorInput.PromptStringOptions(text), keywords)));
				break;
			case AcEdPromptKind.kKeyword:
				if (ReactorWants(reactor, 16384L))
					editor.FirePromptingForKeyword(new Autodesk.AutoCAD.EditorInput.PromptKeywordOptionsEventArgs(WithKeywords(new Autodesk.AutoCAD.EditorInput.PromptKeywordOptions(text), keywords)));
				break;
			case AcEdPromptKind.kInteger:
				if (ReactorWants(reactor, 65536L))
					editor.FirePromptingForInteger(new Autodesk.AutoCAD.EditorInput.PromptIntegerOptionsEventArgs(WithKeywords(new Autodesk.AutoCAD.EditorInput.PromptIntegerOptions(text), keywords)));
				break;
			case AcEdPromptKind.kReal:
				if (ReactorWants(reactor, 1048576L))
					editor.FirePromptingForDouble(new Autodesk.AutoCAD.EditorInput.PromptDoubleOptionsEventArgs(WithKeywords(new Autodesk.AutoCAD.EditorInput.PromptDoubleOptions(text), keywords)));
				break;
			case AcEdPromptKind.kEntity:
				if (ReactorWants(reactor, 4194304L))
					editor.FirePromptingForEntity(new Autodesk.AutoCAD.EditorInput.PromptEntityOptionsEventArgs(WithKeywords(new Autodesk.AutoCAD.EditorInput.PromptEntityOptions(text), keywords)));
				break;
			case AcEdPromptKind.kNestedEntity:
				if (ReactorWants(reactor, 16777216L))
					editor.FirePromptingForNestedEntity(new Autodesk.AutoCAD.EditorInput.PromptNestedEntityOptionsEventArgs(WithKeywords(new Autodesk.AutoCAD.EditorInput.PromptNestedEntityOptions(text), keywords)));
				break;
		}
	}

	/// <summary>
	/// Sets the keywords on the options and returns the same instance, so the call can sit inline
	/// inside each event-args constructor. The generic parameter keeps the concrete options type
	/// those constructors expect.
	/// </summary>
	private static unsafe T WithKeywords<T>(T options, char* keywords) where T : Autodesk.AutoCAD.EditorInput.PromptOptions
	{
		options.SetKeywords(keywords);
		return options;
	}

	internal static unsafe void OnInputContextPromptEnd(Autodesk.AutoCAD.EditorInput.AcMgInputContextReactor* reactor, AcEdPromptKind kind, int status, AcGePoint3d* point, double number, AdsName* entity, char* text)
	{
		// Fetched before the switch, as in OnInputContextPromptBegin, so it runs whether or not
		// any flag is set.
		Autodesk.AutoCAD.EditorInput.Editor editor = GetEditor((EditorHandle*)reactor);
		// Unlike the message in OnInputContextPromptBegin, a null text stays null here, so a
		// result's string input is null when the host passed none.
		string input = text == null ? null : new string(text);
		// point and entity are dereferenced for every kind, including strings and keywords, so the
		// host must pass valid pointers for both on each call even when the result ignores them.
		Autodesk.AutoCAD.Geometry.Point3d picked = new Autodesk.AutoCAD.Geometry.Point3d(point->x, point->y, point->z);
		// name1 of the ads name becomes the ObjectId's native pointer; only the entity and
		// nested-entity results use it.
		Autodesk.AutoCAD.DatabaseServices.ObjectId id = new Autodesk.AutoCAD.DatabaseServices.ObjectId(new IntPtr(entity->name1));
		switch (kind)
		{
			case AcEdPromptKind.kPoint:
				if (ReactorWants(reactor, 2L))
					editor.FirePromptedForPoint(new Autodesk.AutoCAD.EditorInput.PromptPointResultEventArgs(new Autodesk.AutoCAD.EditorInput.PromptPointResult(status, picked, input)));
				break;
			case AcEdPromptKind.kCorner:
				if (ReactorWants(reactor, 512L))
					editor.FirePromptedForCorner(new Autodesk.AutoCAD.EditorInput.PromptPointResultEventArgs(new Autodesk.AutoCAD.EditorInput.PromptPointResult(status, picked, input)));
				break;
			case AcEdPromptKind.kAngle:
				if (ReactorWants(reactor, 8L))
					editor.FirePromptedForAngle(new Autodesk.AutoCAD.EditorInput.PromptDoubleResultEventArgs(new Autodesk.AutoCAD.EditorInput.PromptDoubleResult(status, number, input)));
				break;
			case AcEdPromptKind.kDistance:
				if (ReactorWants(reactor, 32L))
					editor.FirePromptedForDistance(new Autodesk.AutoCAD.EditorInput.PromptDoubleResultEventArgs(new Autodesk.AutoCAD.EditorInput.PromptDoubleResult(status, number, input)));
				break;
			case AcEdPromptKind.kString:
				if (ReactorWants(reactor, 8192L))
					editor.FirePromptedForString(new Autodesk.AutoCAD.EditorInput.PromptStringResultEventArgs(new Autodesk.AutoCAD.EditorInput.PromptResult(status, input)));
				break;
			case AcEdPromptKind.kKeyword:
				if (ReactorWants(reactor, 32768L))
					editor.FirePromptedForKeyword(new Autodesk.AutoCAD.EditorInput.PromptStringResultEventArgs(new Autodesk.AutoCAD.EditorInput.PromptResult(status, input)));
				break;
			// number is truncated toward zero for integer prompts: 12.0 becomes 12 and -3.7
			// becomes -3.
			case AcEdPromptKind.kInteger:
				if (ReactorWants(reactor, 131072L))
					editor.FirePromptedForInteger(new Autodesk.AutoCAD.EditorInput.PromptIntegerResultEventArgs(new Autodesk.AutoCAD.EditorInput.PromptIntegerResult(status, (int)number, input)));
				break;
			case AcEdPromptKind.kReal:
				if (ReactorWants(reactor, 2097152L))
					editor.FirePromptedForDouble(new Autodesk.AutoCAD.EditorInput.PromptDoubleResultEventArgs(new Autodesk.AutoCAD.EditorInput.PromptDoubleResult(status, number, input)));
				break;
			// Two events can fire here. PromptForEntityEnding comes first under bit 2^37, then
			// PromptedForEntity under 2^23, and each gets a separate result object built from the
			// same status, id, point and text.
			case AcEdPromptKind.kEntity:
				if (ReactorWants(reactor, 137438953472L))
					editor.FirePromptForEntityEnding(new Autodesk.AutoCAD.EditorInput.PromptForEntityEndingEventArgs(new Autodesk.AutoCAD.EditorInput.PromptEntityResult(status, id, picked, input)));
				if (ReactorWants(reactor, 8388608L))
					editor.FirePromptedForEntity(new Autodesk.AutoCAD.EditorInput.PromptEntityResultEventArgs(new Autodesk.AutoCAD.EditorInput.PromptEntityResult(status, id, picked, input)));
				break;
			// The nested result always carries the identity matrix and an empty container array,
			// whatever was picked.
			case AcEdPromptKind.kNestedEntity:
				if (ReactorWants(reactor, 33554432L))
					editor.FirePromptedForNestedEntity(new Autodesk.AutoCAD.EditorInput.PromptNestedEntityResultEventArgs(new Autodesk.AutoCAD.EditorInput.PromptNestedEntityResult(status, id, picked, Autodesk.AutoCAD.Geometry.Matrix3d.Identity, new Autodesk.AutoCAD.DatabaseServices.ObjectId[0], input)));
				break;
		}
	}

	/// <summary>
	/// The host's command line goes idle (entering) when a command ends and busy (leaving) when
	/// one starts.
	/// </summary>
	internal static unsafe void OnInputContextQuiescentState(Autodesk.AutoCAD.EditorInput.AcMgInputContextReactor* reactor, [MarshalAs(UnmanagedType.U1)] bool entering)
	{
		// Fetched before either flag test. Entering uses bit 2^30 and leaving uses the next bit,
		// 2^31.
		Autodesk.AutoCAD.EditorInput.Editor editor = GetEditor((EditorHandle*)reactor);
		if (entering)
		{
			if (ReactorWants(reactor, 1073741824L))
				editor.FireEnteringQuiescentState(EventArgs.Empty);
		}
		else if (ReactorWants(reactor, 2147483648L))
		{
			editor.FireLeavingQuiescentState(EventArgs.Empty);
		}
	}

	/// <summary>
	/// A drag starts: the host passes its first jig prompt as for OnInputContextPromptBegin, from
	/// which the jig options of the Dragging event are rebuilt.
	/// </summary>
	internal static unsafe void OnInputContextDragging(Autodesk.AutoCAD.EditorInput.AcMgInputContextReactor* reactor, AcEdPromptKind kind, char* message, char* keywords, AcGePoint3d* basePoint)
	{
		// The flag is tested first, so an unwanted drag neither reads the message nor looks up the
		// editor.
		if (!ReactorWants(reactor, 268435456L))
		{
			return;
		}
		string text = new string(message);
		Autodesk.AutoCAD.EditorInput.JigPromptOptions options;
		// Only point, distance and angle get matching jig options; every other kind, such as an
		// integer or keyword prompt, falls back to string options built from the same text.
		switch (kind)
		{
			case AcEdPromptKind.kPoint:
				options = new Autodesk.AutoCAD.EditorInput.JigPromptPointOptions(text);
				break;
			case AcEdPromptKind.kDistance:
				options = new Autodesk.AutoCAD.EditorInput.JigPromptDistanceOptions(text);
				break;
			case AcEdPromptKind.kAngle:
				options = new Autodesk.AutoCAD.EditorInput.JigPromptAngleOptions(text);
				break;
			default:
				options = new Autodesk.AutoCAD.EditorInput.JigPromptStringOptions(text);
				break;
		}
		// The base point is applied only when the host passed one and the built options are
		// geometry options; otherwise the options keep their constructed base-point settings.
		if (basePoint != null && options is Autodesk.AutoCAD.EditorInput.JigPromptGeometryOptions geometry)
		{
			geometry.UseBasePoint = true;
			geometry.BasePoint = new Autodesk.AutoCAD.Geometry.Point3d(basePoint->x, basePoint->y, basePoint->z);
		}
		// Keywords are set last, on whichever options type was chosen, then the editor is looked
		// up and the event fired.
		GetEditor((EditorHandle*)reactor).FireDragging(new Autodesk.AutoCAD.EditorInput.DraggingEventArgs(WithKeywords(options, keywords)));
	}

	/// <summary>
	/// A drag ends: the host passes the status and the last sample as for OnInputContextPromptEnd.
	/// </summary>
	internal static unsafe void OnInputContextDraggingEnded(Autodesk.AutoCAD.EditorInput.AcMgInputContextReactor* reactor, AcEdPromptKind kind, int status, AcGePoint3d* point, double number, char* text)
	{
		// As with Dragging, the flag test comes first, so nothing is read when bit 2^29 is clear.
		if (!ReactorWants(reactor, 536870912L))
		{
			return;
		}
		string input = text == null ? null : new string(text);
		Autodesk.AutoCAD.EditorInput.PromptResult result;
		// point is dereferenced only for point drags, so other kinds may pass null. Distance and
		// angle share one double result, and any other kind keeps only the status and text.
		switch (kind)
		{
			case AcEdPromptKind.kPoint:
				result = new Autodesk.AutoCAD.EditorInput.PromptPointResult(status, new Autodesk.AutoCAD.Geometry.Point3d(point->x, point->y, point->z), input);
				break;
			case AcEdPromptKind.kDistance:
			case AcEdPromptKind.kAngle:
				result = new Autodesk.AutoCAD.EditorInput.PromptDoubleResult(status, number, input);
				break;
			default:
				result = new Autodesk.AutoCAD.EditorInput.PromptResult(status, input);
				break;
		}
		GetEditor((EditorHandle*)reactor).FireDraggingEnded(new Autodesk.AutoCAD.EditorInput.DraggingEndedEventArgs(result));
	}

	/// <summary>
	/// Selection prompts. Before one the host passes its message, keywords and control codes,
	/// from which the options of PromptingForSelection are rebuilt (the options' internal
	/// constructor); while it runs, the whole selection and the part each step added or removed;
	/// at its end the selection about to be returned, then the status and the selection. The
	/// host's lists last only for the call, so the sets read them at once.
	/// </summary>
	internal static unsafe void OnInputContextSelectionPrompt(Autodesk.AutoCAD.EditorInput.AcMgInputContextReactor* reactor, char* message, char* keywords, char* controls)
	{
		// The host's raw message, keywords and controls pointers are handed on unconverted. The
		// prompting bit is 2^26, paired with 2^27 in OnInputContextSelectionResult.
		if (ReactorWants(reactor, 67108864L))
			GetEditor((EditorHandle*)reactor).FirePromptingForSelection(new Autodesk.AutoCAD.EditorInput.PromptSelectionOptionsEventArgs(new Autodesk.AutoCAD.EditorInput.PromptSelectionOptions(message, 0, keywords, controls)));
	}

	internal static unsafe void OnInputContextSelectionChanged(Autodesk.AutoCAD.EditorInput.AcMgInputContextReactor* reactor, AcEdSelectionSetService* service, AdsNameList* selection, AdsNameList* changed, [MarshalAs(UnmanagedType.U1)] bool removed)
	{
		// removed selects the bit: 2^33 for removals and 2^32 for additions. When the chosen bit
		// is clear, the function returns before the editor or either list is touched.
		if (!ReactorWants(reactor, removed ? 8589934592L : 4294967296L))
			return;
		Autodesk.AutoCAD.EditorInput.Editor editor = GetEditor((EditorHandle*)reactor);
		// Both contexts use the same service; only the trailing flag differs between the whole
		// selection and the changed part.
		var all = new Autodesk.AutoCAD.EditorInput.SelectionSetEventContextMarshalled(service, selection, false);
		var part = new Autodesk.AutoCAD.EditorInput.SelectionSetEventContextMarshalled(service, changed, true);
		if (removed)
			editor.FireSelectionRemoved(new Autodesk.AutoCAD.EditorInput.SelectionRemovedEventArgs(all, part));
		else
			editor.FireSelectionAdded(new Autodesk.AutoCAD.EditorInput.SelectionAddedEventArgs(all, part));
	}

	internal static unsafe void OnInputContextSelectionEnding(Autodesk.AutoCAD.EditorInput.AcMgInputContextReactor* reactor, AcEdSelectionSetService* service, AdsNameList* selection)
	{
		// Uses bit 2^36 and wraps the whole selection the same way as the "all" context in
		// OnInputContextSelectionChanged.
		if (ReactorWants(reactor, 68719476736L))
			GetEditor((EditorHandle*)reactor).FirePromptForSelectionEnding(new Autodesk.AutoCAD.EditorInput.PromptForSelectionEndingEventArgs(new Autodesk.AutoCAD.EditorInput.SelectionSetEventContextMarshalled(service, selection, false)));
	}

	internal static unsafe void OnInputContextSelectionResult(Autodesk.AutoCAD.EditorInput.AcMgInputContextReactor* reactor, int status, AdsNameList* selection)
	{
		// The raw selection pointer goes to the result object as it is, together with the host's
		// status.
		if (ReactorWants(reactor, 134217728L))
			GetEditor((EditorHandle*)reactor).FirePromptedForSelection(new Autodesk.AutoCAD.EditorInput.PromptSelectionResultEventArgs(new Autodesk.AutoCAD.EditorInput.PromptSelectionResult(status, selection)));
	}

	/// <summary>
	/// The entity under the cursor while a selection prompt runs.
	/// </summary>
	internal static unsafe void OnInputContextRollover(Autodesk.AutoCAD.EditorInput.AcMgInputContextReactor* reactor, AdsName* entity)
	{
		// As in OnInputContextPromptEnd, name1 becomes the ObjectId's native pointer; entity is
		// dereferenced only when bit 2^38 is set.
		if (ReactorWants(reactor, 274877906944L))
			GetEditor((EditorHandle*)reactor).FireRollover(new Autodesk.AutoCAD.EditorInput.RolloverEventArgs(new Autodesk.AutoCAD.DatabaseServices.ObjectId(new IntPtr(entity->name1))));
	}

	/// <summary>
	/// A null pointer is skipped; any other pointer goes to acHeapFree with 0 as its first
	/// argument.
	/// </summary>
	internal static unsafe void FreeHeapBlock(void* p)
	{
		if (p != null)
		{
			acHeapFree(0L, p);
		}
	}

	/// <summary>
	/// A zero source size succeeds at once, even with null pointers. A null destination or source
	/// sets errno to EINVAL (22) and returns it. A destination smaller than the source sets ERANGE
	/// (34) and copies nothing; for example, a 40-byte destination and a 48-byte source return 34.
	/// Only after every check passes does memmove copy the bytes, and it handles overlapping
	/// ranges.
	/// </summary>
	internal static unsafe int CopyBytesChecked(void* _Destination, ulong _DestinationSize, void* _Source, ulong _SourceSize)
	{
		if (_SourceSize == 0ul)
		{
			return 0;
		}
		if (_Destination == null)
		{
			*_errno() = 22;
			_invalid_parameter_noinfo();
			return 22;
		}
		if (_Source == null)
		{
			*_errno() = 22;
			_invalid_parameter_noinfo();
			return 22;
		}
		if (_DestinationSize < _SourceSize)
		{
			*_errno() = 34;
			_invalid_parameter_noinfo();
			return 34;
		}
		memmove(_Destination, _Source, _SourceSize);
		return 0;
	}

	/// <summary>
	/// AcDbObjectId elements count as 8 bytes each: nBufLen 4 and nCount 2 mean a 32-byte
	/// destination and a 16-byte copy. The branch rules are the same as in CopyInt32Buffer.
	/// </summary>
	internal static unsafe void CopyObjectIdBuffer(AcDbObjectId* pDest, int nBufLen, AcDbObjectId* pSource, int nCount, [MarshalAs(UnmanagedType.U1)] bool bSameBuffer)
	{
		if (nCount > 0)
		{
			if (bSameBuffer)
			{
				CopyBytesChecked((void*)pDest, (ulong)nBufLen * 8ul, (void*)pSource, (ulong)nCount * 8ul);
			}
			else
			{
				bra((void*)pDest, (ulong)nBufLen * 8ul, (void*)pSource, (ulong)nCount * 8ul);
			}
		}
	}

	/// <summary>
	/// A null pointer gives an empty string, not null; otherwise characters are read up to the
	/// first zero char.
	/// </summary>
	internal static unsafe string WcharToString(char* value)
	{
		return new string(value);
	}

	/// <summary>
	/// Same slot read as GetEditor, but cast to DrawJig. A zero slot throws, which is why
	/// JigDrawable tests for zero before calling this.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe Autodesk.AutoCAD.EditorInput.DrawJig GetDrawJig(DrawJigHandle* handle)
	{
		nint handlePtr = new IntPtr(*(long*)handle);
		GCHandle gcHandle = (GCHandle)handlePtr;
		return (Autodesk.AutoCAD.EditorInput.DrawJig)gcHandle.Target;
	}

	/// <summary>
	/// Retargets the existing handle in place without allocating, so the slot must already hold a
	/// live handle from AllocDrawJigHandle. Returning the pointer lets AllocJig nest the calls.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe DrawJigHandle* SetDrawJig(DrawJigHandle* handle, Autodesk.AutoCAD.EditorInput.DrawJig target)
	{
		nint handlePtr = new IntPtr(*(long*)handle);
		GCHandle gcHandle = (GCHandle)handlePtr;
		gcHandle.Target = target;
		return handle;
	}

	/// <summary>
	/// Reads the jig slot; JigSampler and JigUpdate reach the managed jig through it.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe Autodesk.AutoCAD.EditorInput.Jig GetJig(JigHandle* handle)
	{
		nint handlePtr = new IntPtr(*(long*)handle);
		GCHandle gcHandle = (GCHandle)handlePtr;
		return (Autodesk.AutoCAD.EditorInput.Jig)gcHandle.Target;
	}

	/// <summary>
	/// Same effect as GetEditor: the slot's target cast to Editor, with the same throws on a zero
	/// slot or a wrong type.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe Autodesk.AutoCAD.EditorInput.Editor ReadEditor(EditorHandle* handle)
	{
		nint handlePtr = new IntPtr(*(long*)handle);
		GCHandle gcHandle = (GCHandle)handlePtr;
		return (Autodesk.AutoCAD.EditorInput.Editor)gcHandle.Target;
	}

	/// <summary>
	/// A handle allocated with a null target and never set returns null here, which
	/// ProcessInputPoint treats as having no handler.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe Autodesk.AutoCAD.EditorInput.PointFilterEventHandler GetPointFilter(PointFilterHandle* handle)
	{
		nint handlePtr = new IntPtr(*(long*)handle);
		GCHandle gcHandle = (GCHandle)handlePtr;
		return (Autodesk.AutoCAD.EditorInput.PointFilterEventHandler)gcHandle.Target;
	}

	/// <summary>
	/// Assigning null keeps the handle allocated but empty, which is how brq leaves the slot when
	/// it revokes a filter.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe PointFilterHandle* SetPointFilter(PointFilterHandle* handle, Autodesk.AutoCAD.EditorInput.PointFilterEventHandler target)
	{
		nint handlePtr = new IntPtr(*(long*)handle);
		GCHandle gcHandle = (GCHandle)handlePtr;
		gcHandle.Target = target;
		return handle;
	}

	/// <summary>
	/// Frees the handler handle and zeroes the slot; the handler delegate is then no longer kept
	/// alive by this block.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreePointFilterHandle(PointFilterHandle* handle)
	{
		nint handlePtr = new IntPtr(*(long*)handle);
		GCHandle gcHandle = (GCHandle)handlePtr;
		gcHandle.Free();
		*(long*)handle = 0L;
	}

	/// <summary>
	/// Allocates a normal handle with no target and stores it in the slot. Call it only on an empty
	/// slot, since any handle already stored is overwritten, not freed.
	/// </summary>
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe PointFilterHandle* AllocPointFilterHandle(PointFilterHandle* handle)
	{
		nint handlePtr = (nint)GCHandle.Alloc(null);
		*(long*)handle = (long)handlePtr;
		return handle;
	}

	/// <summary>
	/// Runs bke on the object, then releases its 24 bytes only when bit 0 of flags is set. The same
	/// pointer is returned either way, so with that bit clear the memory stays with the caller.
	/// </summary>
	internal static unsafe void* DeleteResourceInfo(AcDMMResourceInfo* info, uint flags)
	{
		bke(info);
		if ((flags & 1u) != 0u)
		{
			@delete((void*)info, 24ul);
		}
		return (void*)info;
	}

	/// <summary>
	/// Same pattern as DeleteResourceInfo, with bkk and a 32-byte block freed only when bit 0 of
	/// flags is set.
	/// </summary>
	internal static unsafe void* DeleteXmlAttribute(AcDMMXMLAttribute* attribute, uint flags)
	{
		bkk(attribute);
		if ((flags & 1u) != 0u)
		{
			@delete((void*)attribute, 32ul);
		}
		return (void*)attribute;
	}

	/// <summary>
	/// Same pattern again, with bkq and a 64-byte block freed only when bit 0 of flags is set.
	/// </summary>
	internal static unsafe void* DeleteEPlotProperty(AcDMMEPlotProperty* property, uint flags)
	{
		bkq(property);
		if ((flags & 1u) != 0u)
		{
			@delete((void*)property, 64ul);
		}
		return (void*)property;
	}

	/// <summary>
	/// Returns its first argument and ignores other.
	/// </summary>
	internal static unsafe AcEdInputPointFilter* PassThroughPointFilter(AcEdInputPointFilter* filter, AcEdInputPointFilter* other)
	{
		return filter;
	}

	/// <summary>
	/// Answers eOk without writing any output pointer, so the host keeps its own point, tooltip,
	/// retry and glyph values.
	/// </summary>
	internal static unsafe Acad.ErrorStatus ApplyPointFilter(AcEdInputPointFilter* filter, bool* changedPoint, AcGePoint3d* newPoint, bool* displayOsnapGlyph, bool* historicalPoint, char** tooltip, bool* retry, AcGiViewportDraw* drawContext, AcApDocument* document, [MarshalAs(UnmanagedType.U1)] bool pointComputed, int history, AcGePoint3d* lastPoint, AcGePoint3d* rawPoint, AcGePoint3d* grippedPoint, AcGePoint3d* cartesianSnappedPoint, AcGePoint3d* osnappedPoint, AcDb.OsnapMask osnapMask, AdsDeviceContext* customOsnapModes, AcDb.OsnapMask osnapOverrides, AdsDeviceContext* customOsnapOverrides, AdsNameList* apertureEntities, AdsDynamicData* nestedApertureEntities, AdsPointData* gsSelectionMarkers, AdsNameList* keyPointEntities, AdsDynamicData* nestedKeyPointEntities, AdsPointData* keyPointGsSelectionMarkers, AdsDisplayData* alignmentPaths, AcGePoint3d* computedPoint, char* tooltipString)
	{
		return Acad.ErrorStatus.eOk;
	}

	/// <summary>
	/// Answers eOk and leaves output untouched.
	/// </summary>
	internal static unsafe Acad.ErrorStatus ApplyPointFilterResult(AcEdInputPointFilter* filter, AcEdInputPoint* input, AcEdInputPointFilterResult* output)
	{
		return Acad.ErrorStatus.eOk;
	}

	/// <summary>
	/// The project's filter: the editor's handler sees the input point and may change the result.
	/// </summary>
	internal static unsafe Acad.ErrorStatus ProcessInputPoint(Autodesk.AutoCAD.EditorInput.AcMgPointFilter* filter, AcEdInputPoint* input, AcEdInputPointFilterResult* output)
	{
		// When the handler slot holds null, for example after brq revoked the filter, nothing runs
		// and the result is still eOk.
		Autodesk.AutoCAD.EditorInput.PointFilterEventHandler handler = GetPointFilter(&filter->m_handler);
		if (handler != null)
		{
			// The args wrap the native input and output only for the handler call and are disposed
			// right after it, so a handler must not keep them.
			using (Autodesk.AutoCAD.EditorInput.PointFilterEventArgs args = new Autodesk.AutoCAD.EditorInput.PointFilterEventArgs(input, output, filter))
			{
				// The sender is the editor held in the filter's own editor slot.
				handler(GetEditor(&filter->m_editor), args);
			}
		}
		// eOk is returned whenever the handler returns normally; exceptions from the handler are
		// not caught here.
		return Acad.ErrorStatus.eOk;
	}

	/// <summary>
	/// Empty body; obj is not read.
	/// </summary>
	internal static unsafe void NotifyRxObject(AcRxObject* obj)
	{
	}

	/// <summary>
	/// Same slot read as GetPointFilter, cast to the monitor delegate type; an unset handle returns
	/// null.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe Autodesk.AutoCAD.EditorInput.PointMonitorEventHandler GetPointMonitor(PointMonitorHandle* handle)
	{
		nint handlePtr = new IntPtr(*(long*)handle);
		GCHandle gcHandle = (GCHandle)handlePtr;
		return (Autodesk.AutoCAD.EditorInput.PointMonitorEventHandler)gcHandle.Target;
	}

	/// <summary>
	/// Retargets the monitor handle in place; null empties it without freeing it, as bso does when
	/// revoking.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe PointMonitorHandle* SetPointMonitor(PointMonitorHandle* handle, Autodesk.AutoCAD.EditorInput.PointMonitorEventHandler target)
	{
		nint handlePtr = new IntPtr(*(long*)handle);
		GCHandle gcHandle = (GCHandle)handlePtr;
		gcHandle.Target = target;
		return handle;
	}

	/// <summary>
	/// Frees the monitor handle and zeroes the slot, so a repeated free throws at the conversion.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreePointMonitorHandle(PointMonitorHandle* handle)
	{
		nint handlePtr = new IntPtr(*(long*)handle);
		GCHandle gcHandle = (GCHandle)handlePtr;
		gcHandle.Free();
		*(long*)handle = 0L;
	}

	/// <summary>
	/// Allocates an empty handle for the monitor slot; any handle already stored is overwritten,
	/// not freed.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe PointMonitorHandle* AllocPointMonitorHandle(PointMonitorHandle* handle)
	{
		nint handlePtr = (nint)GCHandle.Alloc(null);
		*(long*)handle = (long)handlePtr;
		return handle;
	}

	/// <summary>
	/// Always answers false without reading the selection set.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ShouldMonitorPoint(AcEdInputPointMonitor* monitor, AdsNameList* selectionSet, long lastDynValueId)
	{
		return false;
	}

	/// <summary>
	/// Answers eOk without writing appendToTooltip or additionalTooltip, so no tooltip text is
	/// added.
	/// </summary>
	internal static unsafe Acad.ErrorStatus MonitorPoint(AcEdInputPointMonitor* monitor, bool* appendToTooltip, char** additionalTooltip, AcGiViewportDraw* drawContext, AcApDocument* document, [MarshalAs(UnmanagedType.U1)] bool pointComputed, int history, AcGePoint3d* lastPoint, AcGePoint3d* rawPoint, AcGePoint3d* grippedPoint, AcGePoint3d* cartesianSnappedPoint, AcGePoint3d* osnappedPoint, AcDb.OsnapMask osnapMask, AdsDeviceContext* customOsnapModes, AcDb.OsnapMask osnapOverrides, AdsDeviceContext* customOsnapOverrides, AdsNameList* apertureEntities, AdsDynamicData* nestedApertureEntities, AdsPointData* gsSelectionMarkers, AdsNameList* keyPointEntities, AdsDynamicData* nestedKeyPointEntities, AdsPointData* keyPointGsSelectionMarkers, AdsDisplayData* alignmentPaths, AcGePoint3d* computedPoint, char* tooltipString)
	{
		return Acad.ErrorStatus.eOk;
	}

	/// <summary>
	/// Answers eOk and leaves output untouched.
	/// </summary>
	internal static unsafe Acad.ErrorStatus MonitorPointResult(AcEdInputPointMonitor* monitor, AcEdInputPoint* input, AcEdInputPointMonitorResult* output)
	{
		return Acad.ErrorStatus.eOk;
	}

	/// <summary>
	/// The project's monitor: the editor's handler sees the input point and may add to the tooltip.
	/// </summary>
	internal static unsafe Acad.ErrorStatus MonitorInputPoint(Autodesk.AutoCAD.EditorInput.AcMgPointMonitor* monitor, AcEdInputPoint* input, AcEdInputPointMonitorResult* output)
	{
		// A null handler leaves output unchanged and still answers eOk.
		Autodesk.AutoCAD.EditorInput.PointMonitorEventHandler handler = GetPointMonitor(&monitor->m_handler);
		if (handler != null)
		{
			// Disposed as soon as the handler returns, so the wrapped native input and output are
			// valid only during the call.
			using (Autodesk.AutoCAD.EditorInput.PointMonitorEventArgs args = new Autodesk.AutoCAD.EditorInput.PointMonitorEventArgs(input, output, monitor))
			{
				// The sender is the editor from the monitor's own editor slot.
				handler(GetEditor(&monitor->m_editor), args);
			}
		}
		return Acad.ErrorStatus.eOk;
	}

	/// <summary>
	/// Passes the string on to btd; nothing else happens here.
	/// </summary>
	internal static unsafe void ReleaseAcString(AcString* value)
	{
		btd(value);
	}

	/// <summary>
	/// Always reports the message as not handled.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HandleDeviceInputExtension(AcEdInputProcessorExtension* extension, AcGiDrawable* pDrawable, long gsMarker, uint message, ulong wparam, long lparam)
	{
		return false;
	}

	/// <summary>
	/// Always reports the point as not handled and leaves result untouched.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HandlePointInputExtension(AcEdInputProcessorExtension* extension, AcGiDrawable* pDrawable, long gsMarker, AcEdInputPoint* pt, AcEdInputPointFilterResult* result)
	{
		return false;
	}

	/// <summary>
	/// Empty bodies for both capture notifications.
	/// </summary>
	internal static unsafe void BeginCaptureExtension(AcEdInputProcessorExtension* extension, AcGiDrawable* pDrawable)
	{
	}

	internal static unsafe void EndCaptureExtension(AcEdInputProcessorExtension* extension, AcGiDrawable* pDrawable)
	{
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool RaiseDeviceInput(Autodesk.AutoCAD.EditorInput.AcMgInputProcessorExtension* extension, AcGiDrawable* pDrawable, long gsMarker, uint message, ulong wparam, long lparam)
	{
		Autodesk.AutoCAD.EditorInput.DeviceInputEventArgs args;
		// RXObject.Create with autoDelete false wraps the native drawable without taking
		// ownership, so the wrapper never deletes it. The cast throws if the wrapper is not a
		// Transient.
		nint drawablePtr = new IntPtr((void*)pDrawable);
		Autodesk.AutoCAD.EditorInput.Transient transient = (Autodesk.AutoCAD.EditorInput.Transient)Autodesk.AutoCAD.Runtime.RXObject.Create(drawablePtr, false);
		// message is cast from uint to int, so values above int.MaxValue become negative.
		args = new Autodesk.AutoCAD.EditorInput.DeviceInputEventArgs(gsMarker, (int)message, wparam, lparam);
		transient.OnDeviceInput(args);
		// Returns Handled as the transient's handlers left it; it is false unless a handler set
		// it.
		return args.Handled;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool RaisePointInput(Autodesk.AutoCAD.EditorInput.AcMgInputProcessorExtension* extension, AcGiDrawable* pDrawable, long gsMarker, AcEdInputPoint* pt, AcEdInputPointFilterResult* result)
	{
		Autodesk.AutoCAD.EditorInput.PointInputEventArgs args;
		nint drawablePtr = new IntPtr((void*)pDrawable);
		Autodesk.AutoCAD.EditorInput.Transient transient = (Autodesk.AutoCAD.EditorInput.Transient)Autodesk.AutoCAD.Runtime.RXObject.Create(drawablePtr, false);
		// pt and result go to the args as raw pointers, so a handler works on the host's own point
		// and result.
		args = new Autodesk.AutoCAD.EditorInput.PointInputEventArgs(gsMarker, pt, result);
		transient.OnPointInput(args);
		return args.Handled;
	}

	internal static unsafe void RaiseCaptureReleased(Autodesk.AutoCAD.EditorInput.AcMgInputProcessorExtension* extension, AcGiDrawable* pDrawable)
	{
		// Wraps the drawable without ownership and raises CaptureReleased with fresh, empty
		// EventArgs.
		nint drawablePtr = new IntPtr((void*)pDrawable);
		((Autodesk.AutoCAD.EditorInput.Transient)Autodesk.AutoCAD.Runtime.RXObject.Create(drawablePtr, false)).OnCaptureReleased(new EventArgs());
	}

	internal static unsafe void RaiseCaptured(Autodesk.AutoCAD.EditorInput.AcMgInputProcessorExtension* extension, AcGiDrawable* pDrawable)
	{
		// Same wrapping as RaiseCaptureReleased, raising Captured instead.
		nint drawablePtr = new IntPtr((void*)pDrawable);
		((Autodesk.AutoCAD.EditorInput.Transient)Autodesk.AutoCAD.Runtime.RXObject.Create(drawablePtr, false)).OnCaptured(new EventArgs());
	}

	/// <summary>
	/// Empty bodies for both processor notifications.
	/// </summary>
	internal static unsafe void OnManagedInputProcessor(Autodesk.AutoCAD.EditorInput.AcMgInputProcessorExtension* extension)
	{
	}

	internal static unsafe void OnInputProcessor(AcEdInputProcessorExtension* extension)
	{
	}

	/// <summary>
	/// Always answers false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsTransientActive(Autodesk.AutoCAD.EditorInput.AcMgTransient* transient)
	{
		return false;
	}

	/// <summary>
	/// Always answers true, so no input event is reported as disabled.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsEnabledInputEvent(Autodesk.AutoCAD.EditorInput.InputEventData* inputEvent)
	{
		return true;
	}

	/// <summary>
	/// Reads the transient slot and casts it to Transient; a zero slot throws and an unset handle
	/// gives null.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe Autodesk.AutoCAD.EditorInput.Transient GetTransient(TransientHandle* handle)
	{
		nint handlePtr = new IntPtr(*(long*)handle);
		GCHandle gcHandle = (GCHandle)handlePtr;
		return (Autodesk.AutoCAD.EditorInput.Transient)gcHandle.Target;
	}

	/// <summary>
	/// Retargets the transient handle in place, which needs a live handle from
	/// AllocTransientHandle.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe TransientHandle* SetTransient(TransientHandle* handle, Autodesk.AutoCAD.EditorInput.Transient target)
	{
		nint handlePtr = new IntPtr(*(long*)handle);
		GCHandle gcHandle = (GCHandle)handlePtr;
		gcHandle.Target = target;
		return handle;
	}

	/// <summary>
	/// Frees the transient handle and zeroes the slot.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeTransientHandle(TransientHandle* handle)
	{
		nint handlePtr = new IntPtr(*(long*)handle);
		GCHandle gcHandle = (GCHandle)handlePtr;
		gcHandle.Free();
		*(long*)handle = 0L;
	}

	/// <summary>
	/// Allocates an empty transient handle; any handle already stored is overwritten, not freed.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe TransientHandle* AllocTransientHandle(TransientHandle* handle)
	{
		nint handlePtr = (nint)GCHandle.Alloc(null);
		*(long*)handle = (long)handlePtr;
		return handle;
	}

	/// <summary>
	/// Frees the handle and zeroes the slot, following the same rule as the other Free helpers.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeCallbackHandle(CallbackHandle* handle)
	{
		nint handlePtr = new IntPtr(*(long*)handle);
		GCHandle gcHandle = (GCHandle)handlePtr;
		gcHandle.Free();
		*(long*)handle = 0L;
	}

	/// <summary>
	/// Frees the handle and zeroes the slot, following the same rule as the other Free helpers.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeStateHandle(StateHandle* handle)
	{
		nint handlePtr = new IntPtr(*(long*)handle);
		GCHandle gcHandle = (GCHandle)handlePtr;
		gcHandle.Free();
		*(long*)handle = 0L;
	}

	/// <summary>
	/// Fixed answers: no flags, no extents, no hit, geometry type, factory not ready; none of the
	/// out pointers is written.
	/// </summary>
	internal static unsafe uint GetDrawableFlags(AcGiDrawable* drawable, AcGiViewportDraw* viewportDraw)
	{
		return 0u;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool TryGetExtents(AcGiDrawable* drawable, AcDbExtents* extents)
	{
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsDrawableHit(AcGiDrawable* drawable, ulong firstValue, ulong secondValue, [MarshalAs(UnmanagedType.U1)] bool flag)
	{
		return false;
	}

	internal static unsafe AcGiDrawable.DrawableType GetDrawableType(AcGiDrawable* drawable)
	{
		return AcGiDrawable.DrawableType.kGeometry;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsFactoryReady(AcMgObjectFactoryBase* factory)
	{
		return false;
	}

	/// <summary>
	/// Frees the HGlobal block whose address sits in the converter's first 8 bytes; a zero address
	/// does nothing. The slot is not cleared here, so each block stored by SetUnicodeString may be
	/// freed only once.
	/// </summary>
	internal static unsafe void FreeUnicodeString(StringToUnicode* converter)
	{
		nint buffer = new IntPtr(*(long*)converter);
		Marshal.FreeHGlobal(buffer);
	}

	/// <summary>
	/// Copies str into a new zero-terminated UTF-16 HGlobal block and stores its address; a null
	/// str stores zero.
	/// </summary>
	internal static unsafe StringToUnicode* SetUnicodeString(StringToUnicode* converter, string str)
	{
		nint buffer = Marshal.StringToHGlobalUni(str);
		*(long*)converter = (long)buffer;
		return converter;
	}

	/// <summary>
	/// Passes the converter's first 8 bytes, as a value, to ddx.
	/// </summary>
	internal static unsafe void ReleasePointCollection(Point3dCollectionToResbuf* converter)
	{
		ddx(*(long*)converter);
	}

	/// <summary>
	/// pData is a GCHandle value that is freed before Callback runs; the local target keeps the
	/// CommandResult reachable. Each handle may therefore arrive only once. A target of another
	/// type throws at the cast after the handle has already been freed.
	/// </summary>
	internal static unsafe int acedCmdCallback(void* pData)
	{
		nint dataPtr = new IntPtr(pData);
		GCHandle gcHandle = (GCHandle)dataPtr;
		object target = gcHandle.Target;
		gcHandle.Free();
		return ((Autodesk.AutoCAD.EditorInput.Editor.CommandResult)target).Callback();
	}

	/// <summary>
	/// Reads the result-buffer slot and casts it to ResultBuffer, with the same throws as the other
	/// Get helpers.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe Autodesk.AutoCAD.DatabaseServices.ResultBuffer GetResultBuffer(ResultBufferHandle* handle)
	{
		nint handlePtr = new IntPtr(*(long*)handle);
		GCHandle gcHandle = (GCHandle)handlePtr;
		return (Autodesk.AutoCAD.DatabaseServices.ResultBuffer)gcHandle.Target;
	}

	/// <summary>
	/// Retargets the result-buffer handle in place; the slot must already hold a live handle.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe ResultBufferHandle* SetResultBuffer(ResultBufferHandle* handle, Autodesk.AutoCAD.DatabaseServices.ResultBuffer target)
	{
		nint handlePtr = new IntPtr(*(long*)handle);
		GCHandle gcHandle = (GCHandle)handlePtr;
		gcHandle.Target = target;
		return handle;
	}

	/// <summary>
	/// Frees the result-buffer handle and zeroes the slot.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeResultBufferHandle(ResultBufferHandle* handle)
	{
		nint handlePtr = new IntPtr(*(long*)handle);
		GCHandle gcHandle = (GCHandle)handlePtr;
		gcHandle.Free();
		*(long*)handle = 0L;
	}

	/// <summary>
	/// Window handles count as 8-byte pointers: nBufLen 6 and nCount 2 give a 48-byte destination
	/// and a 16-byte copy. The overlap-tolerant path uses CopyBytesCheckedWide; otherwise bvq gets
	/// the same arguments.
	/// </summary>
	internal static unsafe void CopyWindowHandleBuffer(HWND__** pDest, int nBufLen, HWND__** pSource, int nCount, [MarshalAs(UnmanagedType.U1)] bool bSameBuffer)
	{
		if (nCount > 0)
		{
			if (bSameBuffer)
			{
				CopyBytesCheckedWide((void*)pDest, (ulong)nBufLen * 8ul, (void*)pSource, (ulong)nCount * 8ul);
			}
			else
			{
				bvq((void*)pDest, (ulong)nBufLen * 8ul, (void*)pSource, (ulong)nCount * 8ul);
			}
		}
	}

	/// <summary>
	/// Same checks and codes as CopyBytesChecked: zero size succeeds, a null pointer gives 22, a
	/// short destination gives 34, and otherwise memmove copies.
	/// </summary>
	internal static unsafe int CopyBytesCheckedWide(void* _Destination, ulong _DestinationSize, void* _Source, ulong _SourceSize)
	{
		if (_SourceSize == 0ul)
		{
			return 0;
		}
		if (_Destination == null)
		{
			*_errno() = 22;
			_invalid_parameter_noinfo();
			return 22;
		}
		if (_Source == null)
		{
			*_errno() = 22;
			_invalid_parameter_noinfo();
			return 22;
		}
		if (_DestinationSize < _SourceSize)
		{
			*_errno() = 34;
			_invalid_parameter_noinfo();
			return 34;
		}
		memmove(_Destination, _Source, _SourceSize);
		return 0;
	}

	/// <summary>
	/// Hands a jig prompt's text, keywords, cursor and input controls to the host's jig before it
	/// takes a sample.
	/// </summary>
	internal static unsafe void ProcessJigPrompt(JigPromptWrapper* wrapper)
	{
		// m_options holds a GCHandle value; FromIntPtr throws if it is zero, and the cast fails
		// unless the target is JigPromptOptions.
		AcEdJig* jig = wrapper->m_jig;
		Autodesk.AutoCAD.EditorInput.JigPromptOptions options = (Autodesk.AutoCAD.EditorInput.JigPromptOptions)GCHandle.FromIntPtr(new IntPtr(wrapper->m_options)).Target;
		// The four settings go to the host jig in this order: display prompt, keyword list, cursor
		// type, then input controls, each taken from the managed options.
		acedJigSetDispPrompt(jig, options.GetPromptText());
		acedJigSetKeywordList(jig, options.Keywords.GetNativeString());
		// Both enums pass their numeric values as int.
		acedJigSetSpecialCursorType(jig, (int)options.Cursor);
		acedJigSetUserInputControls(jig, (int)options.UserInputControls);
	}

	internal static unsafe Autodesk.AutoCAD.EditorInput.AcMgJig* AllocJig(Autodesk.AutoCAD.EditorInput.Jig jig, Autodesk.AutoCAD.EditorInput.DrawJig drawable)
	{
		// 16 bytes hold the two 8-byte handle slots, m_jig and m_drawable.
		Autodesk.AutoCAD.EditorInput.AcMgJig* block = (Autodesk.AutoCAD.EditorInput.AcMgJig*)@new(16uL);
		// The jig slot always receives a live handle whose target is jig.
		SetJig(AllocJigHandle(&block->m_jig), jig);
		// A zeroed drawable slot marks the block as an entity jig; JigDrawable and FreeJig both
		// test for that zero.
		block->m_drawable = default(DrawJigHandle);
		if (drawable != null)
		{
			SetDrawJig(AllocDrawJigHandle(&block->m_drawable), drawable);
		}
		return block;
	}

	internal static unsafe void FreeJig(Autodesk.AutoCAD.EditorInput.AcMgJig* jig)
	{
		// The jig handle is freed first, the drawable handle only if its slot is non-zero, and the
		// 16-byte block last; the pointer must not be used afterwards.
		FreeJigHandle(&jig->m_jig);
		if (JigDrawable(jig) != null)
		{
			FreeDrawJigHandle(&jig->m_drawable);
		}
		delete(jig, 16uL);
	}

	/// <summary>The draw jig the native jig draws with, or null for an entity jig.</summary>
	private static unsafe Autodesk.AutoCAD.EditorInput.DrawJig JigDrawable(Autodesk.AutoCAD.EditorInput.AcMgJig* jig)
	{
		// Testing the raw slot for zero avoids converting IntPtr.Zero to a GCHandle, which would
		// throw.
		return *(long*)&jig->m_drawable == 0L ? null : GetDrawJig(&jig->m_drawable);
	}

	/// <summary>
	/// The host samples through the jig's sampler. A sample the acquisition did not take as normal
	/// (a keyword, an empty reply, a cancel) ends the drag with that status whatever the sampler
	/// says; a normal one goes on as the sampler reports it.
	/// </summary>
	internal static unsafe AcEdJig.DragStatus JigSampler(Autodesk.AutoCAD.EditorInput.AcMgJig* jig)
	{
		Autodesk.AutoCAD.EditorInput.Jig managed = GetJig(&jig->m_jig);
		Autodesk.AutoCAD.EditorInput.JigPrompts prompts = managed.Prompts;
		// Sampler runs first and may set prompts.DragStatus while it acquires input; that is why
		// the status is read only after the call.
		Autodesk.AutoCAD.EditorInput.SamplerStatus status = managed.Sampler(prompts);
		// A non-normal acquisition status, such as a cancel, is returned even when Sampler
		// answered OK.
		if (prompts.DragStatus != AcEdJig.DragStatus.kNormal)
		{
			return prompts.DragStatus;
		}
		// With a normal acquisition, OK maps to kNormal, NoChange to kNoChange, and any other
		// sampler status to kCancel.
		switch (status)
		{
			case Autodesk.AutoCAD.EditorInput.SamplerStatus.OK:
				return AcEdJig.DragStatus.kNormal;
			case Autodesk.AutoCAD.EditorInput.SamplerStatus.NoChange:
				return AcEdJig.DragStatus.kNoChange;
			default:
				return AcEdJig.DragStatus.kCancel;
		}
	}

	/// <summary>
	/// After a changed sample an entity jig updates its entity; a draw jig has none to update.
	/// </summary>
	internal static unsafe bool JigUpdate(Autodesk.AutoCAD.EditorInput.AcMgJig* jig)
	{
		// Any jig that is not an EntityJig reports true without doing work; an entity jig returns
		// whatever its Update returns.
		return GetJig(&jig->m_jig) is Autodesk.AutoCAD.EditorInput.EntityJig entityJig ? entityJig.Update() : true;
	}

	/// <summary>
	/// A draw jig draws its preview; an entity jig's preview is its entity, so there is nothing
	/// more to draw. False asks the host for the per-viewport drawing.
	/// </summary>
	internal static unsafe bool JigWorldDraw(Autodesk.AutoCAD.EditorInput.AcMgJig* jig, AcGiWorldDraw* draw)
	{
		Autodesk.AutoCAD.EditorInput.DrawJig drawable = JigDrawable(jig);
		// Entity jigs return true without drawing, while a draw jig's own WorldDraw result is
		// passed back. The wrapper is made with autoDelete false, so it does not own draw.
		return drawable == null || drawable.WorldDraw(new Autodesk.AutoCAD.GraphicsInterface.WorldDraw((IntPtr)draw, false));
	}

	internal static unsafe void JigViewportDraw(Autodesk.AutoCAD.EditorInput.AcMgJig* jig, AcGiViewportDraw* draw)
	{
		// The null-conditional call leaves entity jigs with nothing drawn per viewport.
		JigDrawable(jig)?.ViewportDraw(new Autodesk.AutoCAD.GraphicsInterface.ViewportDraw((IntPtr)draw, false));
	}

	/// <summary>
	/// Frees the draw-jig handle and zeroes the slot; FreeJig calls it only when JigDrawable found
	/// a non-zero slot.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeDrawJigHandle(DrawJigHandle* handle)
	{
		nint handlePtr = new IntPtr(*(long*)handle);
		GCHandle gcHandle = (GCHandle)handlePtr;
		gcHandle.Free();
		*(long*)handle = 0L;
	}

	/// <summary>
	/// Allocates an empty draw-jig handle; AllocJig fills it at once through SetDrawJig.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe DrawJigHandle* AllocDrawJigHandle(DrawJigHandle* handle)
	{
		nint handlePtr = (nint)GCHandle.Alloc(null);
		*(long*)handle = (long)handlePtr;
		return handle;
	}

	/// <summary>
	/// Retargets the jig handle in place; the slot must hold a live handle from AllocJigHandle.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe JigHandle* SetJig(JigHandle* handle, Autodesk.AutoCAD.EditorInput.Jig target)
	{
		nint handlePtr = new IntPtr(*(long*)handle);
		GCHandle gcHandle = (GCHandle)handlePtr;
		gcHandle.Target = target;
		return handle;
	}

	/// <summary>
	/// Frees the jig handle and zeroes the slot.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeJigHandle(JigHandle* handle)
	{
		nint handlePtr = new IntPtr(*(long*)handle);
		GCHandle gcHandle = (GCHandle)handlePtr;
		gcHandle.Free();
		*(long*)handle = 0L;
	}

	/// <summary>
	/// Allocates an empty jig handle and stores it; AllocJig passes the returned pointer straight
	/// to SetJig.
	/// </summary>
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe JigHandle* AllocJigHandle(JigHandle* handle)
	{
		nint handlePtr = (nint)GCHandle.Alloc(null);
		*(long*)handle = (long)handlePtr;
		return handle;
	}

	/// <summary>
	/// Always answers eNotApplicable and leaves plane and planarity unwritten.
	/// </summary>
	internal static unsafe Acad.ErrorStatus CheckEntityPlanar(AcDbEntity* entity, AcGePlane* plane, AcDb.Planarity* planarity)
	{
		return Acad.ErrorStatus.eNotApplicable;
	}

	/// <summary>
	/// The editor slot of a point filter or monitor: a handle that keeps the editor for the block's
	/// lifetime, which is the editor's.
	/// </summary>
	internal static unsafe void AllocEditorHandle(EditorHandle* handle, Autodesk.AutoCAD.EditorInput.Editor editor)
	{
		*(long*)handle = (long)(nint)GCHandle.Alloc(editor);
	}

	/// <summary>
	/// Prepares a filter block: the editor slot gets a strong handle to editor and the handler slot
	/// an empty handle. Until brq stores a handler, ProcessInputPoint finds null and does nothing.
	/// This must run before brq, whose GetEditor reads the editor slot.
	/// </summary>
	internal static unsafe Autodesk.AutoCAD.EditorInput.AcMgPointFilter* brm(Autodesk.AutoCAD.EditorInput.AcMgPointFilter* filter, Autodesk.AutoCAD.EditorInput.Editor editor)
	{
		AllocEditorHandle(&filter->m_editor, editor);
		AllocPointFilterHandle(&filter->m_handler);
		return filter;
	}

	/// <summary>
	/// A handler registers the filter with the document's input-point manager; null revokes it.
	/// </summary>
	internal static unsafe void brq(Autodesk.AutoCAD.EditorInput.AcMgPointFilter* filter, Autodesk.AutoCAD.EditorInput.PointFilterEventHandler handler)
	{
		// The handler is stored before registration, so the first host call already sees it. When
		// revoking, the slot is emptied before removal, so a late call finds null and does
		// nothing.
		SetPointFilter(&filter->m_handler, handler);
		// The native document is taken from the block's editor on each call, for adding and
		// removing alike.
		AcApDocument* document = GetEditor(&filter->m_editor).Document.GetImpObj();
		if (handler != null)
		{
			acedAddPointFilter(document, filter);
		}
		else
		{
			acedRemovePointFilter(document, filter);
		}
	}

	/// <summary>
	/// Prepares a monitor block the same way brm prepares a filter: a strong editor handle plus an
	/// empty handler handle.
	/// </summary>
	internal static unsafe Autodesk.AutoCAD.EditorInput.AcMgPointMonitor* bsk(Autodesk.AutoCAD.EditorInput.AcMgPointMonitor* monitor, Autodesk.AutoCAD.EditorInput.Editor editor)
	{
		AllocEditorHandle(&monitor->m_editor, editor);
		AllocPointMonitorHandle(&monitor->m_handler);
		return monitor;
	}

	/// <summary>
	/// Same order as brq: the handler is stored first, then the monitor is added for a handler or
	/// removed for null.
	/// </summary>
	internal static unsafe void bso(Autodesk.AutoCAD.EditorInput.AcMgPointMonitor* monitor, Autodesk.AutoCAD.EditorInput.PointMonitorEventHandler handler)
	{
		SetPointMonitor(&monitor->m_handler, handler);
		AcApDocument* document = GetEditor(&monitor->m_editor).Document.GetImpObj();
		if (handler != null)
		{
			acedAddPointMonitor(document, monitor);
		}
		else
		{
			acedRemovePointMonitor(document, monitor);
		}
	}

	/// <summary>
	/// Hides the dialog while the user works in the drawing, noting whether it was shown.
	/// </summary>
	internal static unsafe Autodesk.AutoCAD.EditorInput.AcMgUserInteraction* StartUserInteraction(Autodesk.AutoCAD.EditorInput.AcMgUserInteraction* interaction, HWND__* window)
	{
		// The window is kept in the block for bvd, which must later run on the same interaction
		// block.
		interaction->m_window = window;
		// The value dfs returns for the call with 0 is stored in m_wasVisible, and bvd reads it
		// later.
		interaction->m_wasVisible = dfs(dft(window), 0);
		return interaction;
	}

	/// <summary>
	/// Ends the interaction: a dialog that was shown is shown again.
	/// </summary>
	internal static unsafe void bvd(Autodesk.AutoCAD.EditorInput.AcMgUserInteraction* interaction)
	{
		// With m_wasVisible false, the call does nothing; only a block whose flag
		// StartUserInteraction set calls dfs with 5 on the stored window.
		if (interaction->m_wasVisible)
		{
			dfs(dft(interaction->m_window), 5);
		}
	}
}
