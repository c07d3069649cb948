/*
 * Static helpers that let native host code reach managed objects, and the host's notifications
 * reach managed events. Managed objects are held in native memory as GCHandle values stored in a
 * slot's first 8 bytes; each kind of slot goes through alloc, set, get and free helpers that read
 * and write that 64-bit value. CryptoAPI wrappers keep their handle in the same 8 bytes and report
 * failure as an HRESULT built by GetLastWin32Error. Reactor callbacks come in two forms: empty
 * defaults, and overloads that test a bit on the reactor and fire an event on the managed object
 * it holds. ManagedInit and ManagedTerm set up and tear down the module's hooks, and the exit
 * callback registered during ManagedInit repeats the first step of ManagedTerm.
 */
using System;
using System.Threading;
using System.Security;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.GraphicsSystem;
using NativeInterop;

internal partial class Module1
{
	/// <summary>
	/// Rebuilds the GCHandle from the source slot, allocates a second normal handle to the same
	/// object and writes that handle's value into the target. The two slots then own independent
	/// handles, so each must be freed on its own, and freeing one leaves the other valid. A source
	/// slot holding zero makes GCHandle.FromIntPtr throw InvalidOperationException.
	/// </summary>
	[SpecialName]
	internal static unsafe NativeValue* DuplicateGcHandle(NativeValue* target, NativeValue* source)
	{
		GCHandle sourceHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)source));
		IntPtr copy = GCHandle.ToIntPtr(GCHandle.Alloc(sourceHandle.Target));
		*(long*)target = (long)copy;
		return target;
	}

	/// <summary>
	/// Copies only the 8-byte pointer value. Both slots then refer to the same object and nothing
	/// is freed or moved, so ownership stays with whoever held the source.
	/// </summary>
	internal static unsafe void AssignNativeSlot(NativeSlot** target, NativeSlot** source)
	{
		*(long*)target = *(long*)source;
	}

	/// <summary>
	/// Performs the same 8-byte pointer copy as AssignNativeSlot.
	/// </summary>
	internal static unsafe void CopyNativeSlotRef(NativeSlot** target, NativeSlot** source)
	{
		*(long*)target = *(long*)source;
	}

	/// <summary>
	/// The result does not depend on the block: every call returns this one constant, the same
	/// value GetSourceKeyTypeHash and GetTreeTypeHash return.
	/// </summary>
	internal static unsafe ulong GetNativeKeyBlockHash(NativeKeyBlock* block)
	{
		return 384307168202282325ul;
	}

	/// <summary>
	/// The handle is the wrapper's first 8 bytes. Zero means the wrapper holds no hash, because
	/// ResetCryptHash and DestroyCryptHash both write zero there.
	/// </summary>
	internal static unsafe ulong GetCryptHashHandle(ATL.CCryptHash* hash)
	{
		return (ulong)(*(long*)hash);
	}

	/// <summary>
	/// A zero handle is treated as already released, so calling this a second time does nothing.
	/// The slot is cleared only when CryptReleaseContext succeeds; on failure the handle stays in
	/// the wrapper.
	/// </summary>
	internal static unsafe void ReleaseCryptProvider(ATL.CCryptProv* provider)
	{
		ulong handle = (ulong)(*(long*)provider);
		if (handle != 0ul)
		{
			if (CryptReleaseContext(handle, 0u) == 0)
			{
				GetLastWin32Error();
			}
			else
			{
				*(long*)provider = 0L;
			}
		}
	}

	/// <summary>
	/// Writes zero without releasing anything, so it suits fresh storage. Used on a wrapper that
	/// still holds a live context, it drops the handle without releasing it.
	/// </summary>
	internal static unsafe ATL.CCryptProv* ResetCryptProvider(ATL.CCryptProv* provider)
	{
		*(long*)provider = 0L;
		return provider;
	}

	/// <summary>
	/// CryptAcquireContextW writes the new handle straight into the wrapper's first 8 bytes, and
	/// the container name is passed as null. The method returns 0 on success, or the HRESULT from
	/// GetLastWin32Error on failure.
	/// </summary>
	internal static unsafe int AcquireCryptProvider(ATL.CCryptProv* provider, uint providerType, char* providerName, uint flags)
	{
		// Always request a verification-only context.
		if (CryptAcquireContextW((ulong*)provider, null, providerName, providerType, flags | 0xF0000000u) == 0)
		{
			return GetLastWin32Error();
		}
		return 0;
	}

	/// <summary>
	/// Clears the slot without destroying the hash, the same rule ResetCryptProvider follows.
	/// </summary>
	internal static unsafe ATL.CCryptHash* ResetCryptHash(ATL.CCryptHash* hash)
	{
		*(long*)hash = 0L;
		return hash;
	}

	/// <summary>
	/// Unlike ReleaseCryptProvider, the slot is zeroed whatever CryptDestroyHash returns. A wrapper
	/// that was already empty is left untouched.
	/// </summary>
	internal static unsafe void DestroyCryptHash(ATL.CCryptHash* hash)
	{
		ulong handle = (ulong)(*(long*)hash);
		if (handle != 0ul)
		{
			CryptDestroyHash(handle);
			*(long*)hash = 0L;
		}
	}

	/// <summary>
	/// Both handles are read from their wrappers, and no description string is passed. A signature
	/// that does not match comes back as a nonzero HRESULT rather than an exception, so callers
	/// must test for 0.
	/// </summary>
	internal static unsafe int VerifyHashSignature(ATL.CCryptHash* hash, byte* signature, uint signatureLength, ATL.CCryptKey* publicKey, uint flags)
	{
		ulong keyHandle = (ulong)(*(long*)publicKey);
		if (CryptVerifySignatureW((ulong)(*(long*)hash), signature, signatureLength, keyHandle, null, flags) == 0)
		{
			return GetLastWin32Error();
		}
		return 0;
	}

	/// <summary>
	/// The module's exit work: should the process end without the host unloading the layer, the
	/// hooks ManagedInit made are undone so nothing reaches the layer while the process ends.
	/// </summary>
	internal static void NativeExitCallback()
	{
		// This is the same first step that ManagedTerm runs, so after a normal ManagedTerm these
		// removals can happen a second time at exit.
		ShutdownNativeModule();
	}

	/// <summary>
	/// ManagedInit calls this once, and each call adds one more registration of NativeExitCallback
	/// through _atexit_m.
	/// </summary>
	internal static unsafe void RegisterNativeExitHandler()
	{
		_atexit_m(&NativeExitCallback);
	}

	/// <summary>
	/// Clears the slot without destroying the key, the same rule the other Reset helpers follow.
	/// </summary>
	internal static unsafe ATL.CCryptKey* ResetCryptKey(ATL.CCryptKey* key)
	{
		*(long*)key = 0L;
		return key;
	}

	/// <summary>
	/// Destroys a non-zero key and always zeroes the slot afterwards, whatever CryptDestroyKey
	/// returns.
	/// </summary>
	internal static unsafe void DestroyCryptKey(ATL.CCryptKey* key)
	{
		ulong handle = (ulong)(*(long*)key);
		if (handle != 0ul)
		{
			CryptDestroyKey(handle);
			*(long*)key = 0L;
		}
	}

	/// <summary>
	/// The publicKey wrapper's handle is passed as the key that decrypts the blob, so an empty
	/// wrapper passes 0. The new key handle is written into importKey's first 8 bytes. The method
	/// returns 0 or an HRESULT.
	/// </summary>
	internal static unsafe int ImportCryptKey(ATL.CCryptImportKey* importKey, ATL.CCryptProv* provider, byte* data, uint dataLength, ATL.CCryptKey* publicKey, uint flags)
	{
		ulong keyHandle = (ulong)(*(long*)publicKey);
		if (CryptImportKey((ulong)(*(long*)provider), data, dataLength, keyHandle, flags, (ulong*)importKey) == 0)
		{
			return GetLastWin32Error();
		}
		return 0;
	}

	/// <summary>
	/// The new hash handle is written into the wrapper before any text is added. If AddHashText
	/// then fails, its error is returned but the handle stays in the wrapper and still needs
	/// DestroyCryptHash.
	/// </summary>
	internal static unsafe int CreateShaHash(ATL.CCryptSHAHash* hash, ATL.CCryptProv* provider, char* text)
	{
		// 0x8004 is the SHA-1 algorithm id.
		if (CryptCreateHash((ulong)(*(long*)provider), 0x8004u, 0ul, 0u, (ulong*)hash) == 0)
		{
			return GetLastWin32Error();
		}
		if (text != null)
		{
			return AddHashText((ATL.CCryptHash*)hash, text, 0u);
		}
		return 0;
	}

	/// <summary>
	/// Closes a non-zero handle and zeroes the slot, so repeated calls are harmless. A zero handle
	/// is taken to mean the file is already closed.
	/// </summary>
	internal static unsafe void CloseAtlFile(ATL.CAtlFile* file)
	{
		ulong handle = (ulong)(*(long*)file);
		if (handle != 0ul)
		{
			CloseHandle(handle);
			*(long*)file = 0L;
		}
	}

	/// <summary>
	/// Compares only the first 8 bytes of each pair, so two pairs that differ only after those
	/// bytes count as equal.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AreValuePairsEqual(NativeValuePair* left, NativeValuePair* right)
	{
		return *(long*)left == *(long*)right;
	}

	/// <summary>
	/// Stores the pointer FindSourceKey returns into the result's first 8 bytes and returns the
	/// same result pointer, ready for chaining.
	/// </summary>
	internal static unsafe NativeResultKey* CreateResultFromSourceKey(NativeSourceKey* source, NativeResultKey* result, HINSTANCE__** keyValue)
	{
		*(long*)result = (long)FindSourceKey(source, keyValue);
		return result;
	}

	/// <summary>
	/// Copies the source's first 8 bytes into the result without any lookup.
	/// </summary>
	internal static unsafe NativeResultKey* CopyResultFromSourceKey(NativeSourceKey* source, NativeResultKey* result)
	{
		*(long*)result = *(long*)source;
		return result;
	}

	/// <summary>
	/// Hands a 48-byte block back through NativeDelete. The size passed must match the size the
	/// buffer was allocated with.
	/// </summary>
	internal static unsafe void DeallocateBuffer(NativeAllocator* allocator, NativeBuffer* buffer)
	{
		NativeDelete((void*)buffer, 48ul);
	}

	internal static unsafe void AssignBufferSlot(NativeBuffer** target, NativeBuffer** source)
	{
		*(long*)target = *(long*)source;
	}

	/// <summary>
	/// Returns the same fixed constant as GetNativeKeyBlockHash, whatever key it is given.
	/// </summary>
	internal static unsafe ulong GetSourceKeyTypeHash(NativeSourceKey* key)
	{
		return 384307168202282325ul;
	}

	/// <summary>
	/// Returns the raw value without checking it, so an empty handle comes back as null.
	/// </summary>
	internal static unsafe void* GetHandleValue(ATL.CHandle* handle)
	{
		return (void*)(*(long*)handle);
	}

	/// <summary>
	/// Follows the same close-and-zero rule as CloseAtlFile.
	/// </summary>
	internal static unsafe void CloseHandleWrapper(ATL.CHandle* handle)
	{
		ulong value = (ulong)(*(long*)handle);
		if (value != 0ul)
		{
			CloseHandle(value);
			*(long*)handle = 0L;
		}
	}

	/// <summary>
	/// Turns GetLastError into an HRESULT in the Win32 facility. Values that are zero, or already
	/// negative as a signed int, pass through unchanged. For positive values only the low 16 bits
	/// are kept: 5 becomes 0x80070005, and 0x12345 becomes 0x80072345. If the failing call left no
	/// error, the result is 0, which callers treat the same as success.
	/// </summary>
	internal static int GetLastWin32Error()
	{
		uint error = GetLastError();
		uint result;
		if ((int)error <= 0)
		{
			result = error;
		}
		else
		{
			result = error & 0xFFFFu | 0x80070000u;
		}
		return (int)result;
	}

	/// <summary>
	/// The relay is destroyed as a holder, through DestroyHolder.
	/// </summary>
	internal static unsafe void ReleaseRelay(NativeRelay* relay)
	{
		DestroyHolder((NativeHolder*)relay);
	}

	/// <summary>
	/// The mutex pointer is the lock object's first 8 bytes, and the caller must currently hold
	/// that mutex.
	/// </summary>
	internal static unsafe void UnlockNativeLock(NativeLock* nativeLock)
	{
		_Mtx_unlock(*(long*)nativeLock);
	}

	/// <summary>
	/// Passes one pointer as both the storage and the deallocator, so the holder's storage must
	/// begin at its own address.
	/// </summary>
	internal static unsafe void DestroyHolder(NativeHolder* holder)
	{
		ReleaseStorage((NativeStorage*)holder, (NativeDeallocator*)holder);
	}

	/// <summary>
	/// A slot holding zero throws InvalidOperationException. A handle whose target was never set
	/// returns null.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe object GetGcHandleTarget(GcHandleRef* reference)
	{
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)reference));
		return handle.Target;
	}

	/// <summary>
	/// Zeroing the slot marks it empty. Calling any helper here again on that slot makes
	/// GCHandle.FromIntPtr throw instead of freeing the same handle twice.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeGcHandleRef(GcHandleRef* reference)
	{
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)reference));
		handle.Free();
		*(long*)reference = 0L;
	}

	/// <summary>
	/// The cast throws InvalidCastException if the handle holds something other than a
	/// SendOrPostCallback, and a null target comes back as null.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe SendOrPostCallback GetCallbackTarget(CallbackHandleRef* reference)
	{
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)reference));
		return (SendOrPostCallback)handle.Target;
	}

	/// <summary>
	/// Frees the handle and zeroes the slot, following the same rule as FreeGcHandleRef.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeCallbackHandle(CallbackHandleRef* reference)
	{
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)reference));
		handle.Free();
		*(long*)reference = 0L;
	}

	/// <summary>
	/// Hands a 40-byte node back through NativeDelete, the node counterpart of DeallocateBuffer's
	/// 48 bytes.
	/// </summary>
	internal static unsafe void DeallocateNode(NativeDeallocator* allocator, NativeNode* node)
	{
		NativeDelete((void*)node, 40ul);
	}

	internal static unsafe void AssignNodeSlot(NativeNode** target, NativeNode** source)
	{
		*(long*)target = *(long*)source;
	}

	/// <summary>
	/// Returns a fixed constant whatever holder it is given, unlike the constant the other hash
	/// helpers share.
	/// </summary>
	internal static unsafe ulong GetHolderTypeHash(NativeHolder* holder)
	{
		return 461168601842738790ul;
	}

	/// <summary>
	/// These base profile reactor handlers do nothing. Forwarding lives in the
	/// CProfileMgrReactorImpl overloads below, which the compiler tells apart by the reactor's
	/// pointer type.
	/// </summary>
	internal static unsafe void OnProfileAdded(AcApProfileManagerReactor* reactor, char* profileName)
	{
	}

	internal static unsafe void OnProfileRemoved(AcApProfileManagerReactor* reactor, char* profileName)
	{
	}

	internal static unsafe void OnProfileRenamed(AcApProfileManagerReactor* reactor, char* profileName)
	{
	}

	internal static unsafe void OnProfileSetCurrent(AcApProfileManagerReactor* reactor, char* profileName)
	{
	}

	internal static unsafe void OnProfileImported(AcApProfileManagerReactor* reactor, char* profileName)
	{
	}

	internal static unsafe void OnProfileExported(AcApProfileManagerReactor* reactor, char* profileName)
	{
	}

	internal static unsafe void OnProfileCopied(AcApProfileManagerReactor* reactor, char* profileName)
	{
	}

	internal static unsafe void OnProfileDeleted(AcApProfileManagerReactor* reactor, char* profileName)
	{
	}

	internal static unsafe void OnProfileModified(AcApProfileManagerReactor* reactor, char* profileName)
	{
	}

	internal static unsafe void OnProfileReset(AcApProfileManagerReactor* reactor, char* profileName)
	{
	}

	/// <summary>
	/// The manager the project's profile reactor serves, or null while no handler wants the bit.
	/// </summary>
	private static unsafe Autodesk.AutoCAD.ApplicationServices.UserConfigurationManager ProfileEventTarget(Autodesk.AutoCAD.ApplicationServices.CProfileMgrReactorImpl* reactor, long bit)
	{
		// ReactorTarget is read only when ReactorWants reports the bit, so a reactor with no
		// wanting handler never has its target cast.
		return ReactorWants(reactor, bit) ? (Autodesk.AutoCAD.ApplicationServices.UserConfigurationManager)ReactorTarget(reactor) : null;
	}

	/// <summary>
	/// Bits: will change 32, changed 1, will reset 8, reset 2, will be saved 16, saved 4. For any
	/// profile: will reset 512, reset 64, will be saved 256, saved 128. When the target is null,
	/// the ?. call skips building the arguments, and a null name becomes an empty string through
	/// new string.
	/// </summary>
	internal static unsafe void OnCurrentProfileWillChange(Autodesk.AutoCAD.ApplicationServices.CProfileMgrReactorImpl* reactor, char* profileName)
	{
		ProfileEventTarget(reactor, 32)?.FireCurrentProfileChanging(new Autodesk.AutoCAD.ApplicationServices.ProfileEventArgs(new string(profileName)));
	}

	internal static unsafe void OnCurrentProfileChanged(Autodesk.AutoCAD.ApplicationServices.CProfileMgrReactorImpl* reactor, char* profileName)
	{
		ProfileEventTarget(reactor, 1)?.FireCurrentProfileChanged(new Autodesk.AutoCAD.ApplicationServices.ProfileEventArgs(new string(profileName)));
	}

	internal static unsafe void OnCurrentProfileWillReset(Autodesk.AutoCAD.ApplicationServices.CProfileMgrReactorImpl* reactor, char* profileName)
	{
		ProfileEventTarget(reactor, 8)?.FireCurrentProfileResetting(new Autodesk.AutoCAD.ApplicationServices.ProfileEventArgs(new string(profileName)));
	}

	internal static unsafe void OnCurrentProfileReset(Autodesk.AutoCAD.ApplicationServices.CProfileMgrReactorImpl* reactor, char* profileName)
	{
		ProfileEventTarget(reactor, 2)?.FireCurrentProfileReset(new Autodesk.AutoCAD.ApplicationServices.ProfileEventArgs(new string(profileName)));
	}

	internal static unsafe void OnCurrentProfileWillBeSaved(Autodesk.AutoCAD.ApplicationServices.CProfileMgrReactorImpl* reactor, char* profileName)
	{
		ProfileEventTarget(reactor, 16)?.FireCurrentProfileSaving(new Autodesk.AutoCAD.ApplicationServices.ProfileEventArgs(new string(profileName)));
	}

	internal static unsafe void OnCurrentProfileSaved(Autodesk.AutoCAD.ApplicationServices.CProfileMgrReactorImpl* reactor, char* profileName)
	{
		ProfileEventTarget(reactor, 4)?.FireCurrentProfileSaved(new Autodesk.AutoCAD.ApplicationServices.ProfileEventArgs(new string(profileName)));
	}

	internal static unsafe void OnProfileWillReset(Autodesk.AutoCAD.ApplicationServices.CProfileMgrReactorImpl* reactor, char* profileName)
	{
		ProfileEventTarget(reactor, 512)?.FireProfileResetting(new Autodesk.AutoCAD.ApplicationServices.ProfileEventArgs(new string(profileName)));
	}

	/// <summary>
	/// This overload shares its name with the empty OnProfileReset above. It is chosen only when
	/// the reactor is typed as CProfileMgrReactorImpl.
	/// </summary>
	internal static unsafe void OnProfileReset(Autodesk.AutoCAD.ApplicationServices.CProfileMgrReactorImpl* reactor, char* profileName)
	{
		ProfileEventTarget(reactor, 64)?.FireProfileReset(new Autodesk.AutoCAD.ApplicationServices.ProfileEventArgs(new string(profileName)));
	}

	internal static unsafe void OnProfileWillBeSaved(Autodesk.AutoCAD.ApplicationServices.CProfileMgrReactorImpl* reactor, char* profileName)
	{
		ProfileEventTarget(reactor, 256)?.FireProfileSaving(new Autodesk.AutoCAD.ApplicationServices.ProfileEventArgs(new string(profileName)));
	}

	internal static unsafe void OnProfileSaved(Autodesk.AutoCAD.ApplicationServices.CProfileMgrReactorImpl* reactor, char* profileName)
	{
		ProfileEventTarget(reactor, 128)?.FireProfileSaved(new Autodesk.AutoCAD.ApplicationServices.ProfileEventArgs(new string(profileName)));
	}

	/// <summary>
	/// The cast throws if the handle holds another type. A zero slot throws
	/// InvalidOperationException.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe Autodesk.AutoCAD.ApplicationServices.UserConfigurationManager GetUserConfigurationManager(UserConfigHandleRef* reference)
	{
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)reference));
		return (Autodesk.AutoCAD.ApplicationServices.UserConfigurationManager)handle.Target;
	}

	/// <summary>
	/// Frees the handle and zeroes the slot, following the same rule as FreeGcHandleRef.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeUserConfigHandle(UserConfigHandleRef* reference)
	{
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)reference));
		handle.Free();
		*(long*)reference = 0L;
	}

	/// <summary>
	/// The checks run in this order. A size of zero returns 0 before either pointer is checked, so
	/// null pointers are accepted when there is nothing to copy. A null pointer sets errno to 22,
	/// calls the invalid-parameter handler and returns 22. A destination smaller than the source,
	/// say 16 bytes against 24, sets 34 and copies nothing. memmove tolerates overlapping ranges.
	/// </summary>
	internal static unsafe int CheckedMemoryCopy(void* destination, ulong destinationSize, void* source, ulong sourceSize)
	{
		if (sourceSize == 0ul)
		{
			return 0;
		}
		if (destination == null)
		{
			*_errno() = 22;
			_invalid_parameter_noinfo();
			return 22;
		}
		if (source == null)
		{
			*_errno() = 22;
			_invalid_parameter_noinfo();
			return 22;
		}
		if (destinationSize < sourceSize)
		{
			*_errno() = 34;
			_invalid_parameter_noinfo();
			return 34;
		}
		memmove(destination, source, sourceSize);
		return 0;
	}

	/// <summary>
	/// Lengths are element counts turned into bytes at 8 per pointer. With bufferLength 4 and count
	/// 3, the destination is 32 bytes and the copy is 24. A count of zero or less copies nothing.
	/// sameBuffer picks the overlap-tolerant checked copy; otherwise CopyDistinctMemory is used.
	/// </summary>
	internal static unsafe void CopyCharPointers(char** destination, int bufferLength, char** source, int count, [MarshalAs(UnmanagedType.U1)] bool sameBuffer)
	{
		if (count > 0)
		{
			if (sameBuffer)
			{
				CheckedMemoryCopy((void*)destination, (ulong)bufferLength * 8ul, (void*)source, (ulong)count * 8ul);
			}
			else
			{
				CopyDistinctMemory((void*)destination, (ulong)bufferLength * 8ul, (void*)source, (ulong)count * 8ul);
			}
		}
	}

	/// <summary>
	/// The bound block is destroyed through its 2D entity base.
	/// </summary>
	internal static unsafe void DeleteBoundBlock2d(AcGeBoundBlock2d* block)
	{
		DestroyEntity2d((AcGeEntity2d*)block);
	}

	/// <summary>
	/// The managed reactor is destroyed as its native plot reactor.
	/// </summary>
	internal static unsafe void DeletePlotReactor(Autodesk.AutoCAD.PlottingServices.UnmanagedPlotReactor* reactor)
	{
		DestroyNativePlotReactor((AcPlPlotReactor*)reactor);
	}

	/// <summary>
	/// Only the progress pointer is allowed to be null here, and it turns into a null PlotProgress.
	/// Every wrapper here is built with false as its second argument. The native plot type is cast
	/// numerically to the managed enum, so the two enums must keep the same values.
	/// </summary>
	internal static unsafe void RaiseBeginPlot(Autodesk.AutoCAD.PlottingServices.UnmanagedPlotReactor* reactor, AcPlPlotProgress* plotProgress, AcPlPlotReactor.PlotType type)
	{
		Autodesk.AutoCAD.PlottingServices.PlotProgress progress;
		if (plotProgress != null)
		{
			progress = new Autodesk.AutoCAD.PlottingServices.PlotProgress(new IntPtr((void*)plotProgress), false);
		}
		else
		{
			progress = null;
		}
		Autodesk.AutoCAD.PlottingServices.BeginPlotEventArgs args = new Autodesk.AutoCAD.PlottingServices.BeginPlotEventArgs(progress, (Autodesk.AutoCAD.PlottingServices.PlotType)type);
		// A fresh manager is created for each event and handlers get it as the sender. Listeners
		// therefore cannot rely on the sender to identify the source.
		new Autodesk.AutoCAD.PlottingServices.PlotReactorManager().raise_BeginPlot(null, args);
	}

	/// <summary>
	/// Unlike plotProgress, plotInfo is wrapped without a null check. A null documentName or
	/// fileName becomes an empty string.
	/// </summary>
	internal static unsafe void RaiseBeginDocument(Autodesk.AutoCAD.PlottingServices.UnmanagedPlotReactor* reactor, AcPlPlotInfo* plotInfo, char* documentName, int copies, [MarshalAs(UnmanagedType.U1)] bool plotToFile, char* fileName)
	{
		Autodesk.AutoCAD.PlottingServices.PlotInfo info = new Autodesk.AutoCAD.PlottingServices.PlotInfo(new IntPtr((void*)plotInfo), false);
		string document = new string(documentName);
		string file = new string(fileName);
		Autodesk.AutoCAD.PlottingServices.BeginDocumentEventArgs args = new Autodesk.AutoCAD.PlottingServices.BeginDocumentEventArgs(info, document, copies, plotToFile, file);
		new Autodesk.AutoCAD.PlottingServices.PlotReactorManager().raise_BeginDocument(null, args);
	}

	/// <summary>
	/// The page and plot info pointers are wrapped as they are, and lastPage tells handlers whether
	/// this is the final page.
	/// </summary>
	internal static unsafe void RaiseBeginPage(Autodesk.AutoCAD.PlottingServices.UnmanagedPlotReactor* reactor, AcPlPlotPageInfo* pageInfo, AcPlPlotInfo* plotInfo, [MarshalAs(UnmanagedType.U1)] bool lastPage)
	{
		Autodesk.AutoCAD.PlottingServices.PlotInfo info = new Autodesk.AutoCAD.PlottingServices.PlotInfo(new IntPtr((void*)plotInfo), false);
		IntPtr pagePointer = new IntPtr((void*)pageInfo);
		Autodesk.AutoCAD.PlottingServices.BeginPageEventArgs args = new Autodesk.AutoCAD.PlottingServices.BeginPageEventArgs(new Autodesk.AutoCAD.PlottingServices.PlotPageInfo(pagePointer, false), info, lastPage);
		new Autodesk.AutoCAD.PlottingServices.PlotReactorManager().raise_BeginPage(null, args);
	}

	/// <summary>
	/// The cancel status is cast numerically between the native and managed enums, as
	/// RaiseEndDocument and RaiseEndPlot also do.
	/// </summary>
	internal static unsafe void RaiseEndPage(Autodesk.AutoCAD.PlottingServices.UnmanagedPlotReactor* reactor, AcPlPlotProgress.SheetCancelStatus status)
	{
		Autodesk.AutoCAD.PlottingServices.EndPageEventArgs args = new Autodesk.AutoCAD.PlottingServices.EndPageEventArgs((Autodesk.AutoCAD.PlottingServices.SheetCancelStatus)status);
		new Autodesk.AutoCAD.PlottingServices.PlotReactorManager().raise_EndPage(null, args);
	}

	internal static unsafe void RaiseEndDocument(Autodesk.AutoCAD.PlottingServices.UnmanagedPlotReactor* reactor, AcPlPlotProgress.PlotCancelStatus status)
	{
		Autodesk.AutoCAD.PlottingServices.EndDocumentEventArgs args = new Autodesk.AutoCAD.PlottingServices.EndDocumentEventArgs((Autodesk.AutoCAD.PlottingServices.PlotCancelStatus)status);
		new Autodesk.AutoCAD.PlottingServices.PlotReactorManager().raise_EndDocument(null, args);
	}

	internal static unsafe void RaiseEndPlot(Autodesk.AutoCAD.PlottingServices.UnmanagedPlotReactor* reactor, AcPlPlotProgress.PlotCancelStatus status)
	{
		Autodesk.AutoCAD.PlottingServices.EndPlotEventArgs args = new Autodesk.AutoCAD.PlottingServices.EndPlotEventArgs((Autodesk.AutoCAD.PlottingServices.PlotCancelStatus)status);
		new Autodesk.AutoCAD.PlottingServices.PlotReactorManager().raise_EndPlot(null, args);
	}

	/// <summary>
	/// Cancellation carries no data, so handlers receive a new, empty EventArgs.
	/// </summary>
	internal static unsafe void RaisePlotCancelled(Autodesk.AutoCAD.PlottingServices.UnmanagedPlotReactor* reactor)
	{
		EventArgs args = new EventArgs();
		new Autodesk.AutoCAD.PlottingServices.PlotReactorManager().raise_PlotCancelled(null, args);
	}

	internal static unsafe void RaisePageCancelled(Autodesk.AutoCAD.PlottingServices.UnmanagedPlotReactor* reactor)
	{
		EventArgs args = new EventArgs();
		new Autodesk.AutoCAD.PlottingServices.PlotReactorManager().raise_PageCancelled(null, args);
	}

	/// <summary>
	/// hThisDll is module-wide state, set from GetMyModuleHandle.
	/// </summary>
	internal static unsafe void InitializeModuleHandle()
	{
		hThisDll = GetMyModuleHandle();
	}

	/// <summary>
	/// Mirrors ManagedTerm: the named thread slot first, then the application objects and their
	/// reactors, the exception filter's dialog and unhandled-exception hooks, the module's exit
	/// work, and last the loader hook through which every plug-in loaded from now on is processed.
	/// </summary>
	internal static void ManagedInit()
	{
		// AllocateNamedDataSlot throws if a slot with this name already exists. Calling
		// ManagedInit again without ManagedTerm in between therefore fails here, before anything
		// else is hooked.
		Thread.AllocateNamedDataSlot("AdskMgdImpl");
		Autodesk.AutoCAD.ApplicationServices.Core.Application.Initialize();
		Autodesk.AutoCAD.Runtime.UnhandledExceptionFilter.SetShowExceptionDialogHandler(ShowExceptionDialog);
		AppDomain.CurrentDomain.UnhandledException += Autodesk.AutoCAD.Runtime.UnhandledExceptionFilter.UnhandledExceptionEventHandler;
		// Registered only after the UnhandledException handler is added, so the exit work always
		// has something to remove.
		RegisterNativeExitHandler();
		Autodesk.AutoCAD.Runtime.ExtensionLoader.AssemblyLoaded += Autodesk.AutoCAD.ApplicationServices.ExtensionLoader.OnExtensionLoad;
	}

	/// <summary>
	/// Undoes the hooks ManagedInit made, so nothing reaches this layer while it shuts down.
	/// </summary>
	internal static void ShutdownNativeModule()
	{
		Autodesk.AutoCAD.Runtime.ExtensionLoader.AssemblyLoaded -= Autodesk.AutoCAD.ApplicationServices.ExtensionLoader.OnExtensionLoad;
		AppDomain.CurrentDomain.UnhandledException -= Autodesk.AutoCAD.Runtime.UnhandledExceptionFilter.UnhandledExceptionEventHandler;
	}

	/// <summary>
	/// The exception dialog is the host's alert box.
	/// </summary>
	internal static void ShowExceptionDialog(Exception e)
	{
		// The alert reads as the full type name, a colon, then the message, for example
		// "System.ArgumentException: bad value".
		acedAlert(e.GetType().FullName + ": " + e.Message);
	}

	/// <summary>
	/// Hooks come off first so no plug-in load or exception reaches this layer during teardown.
	/// Collecting and then waiting for finalizers lets the wrappers' finalizers run before
	/// Application.CleanUp, and the named slot goes last, in the reverse of ManagedInit.
	/// </summary>
	internal static void ManagedTerm()
	{
		ShutdownNativeModule();
		Autodesk.AutoCAD.ApplicationServices.ExtensionLoader.Terminate();
		GC.Collect();
		GC.WaitForPendingFinalizers();
		Autodesk.AutoCAD.ApplicationServices.Core.Application.CleanUp();
		Thread.FreeNamedDataSlot("AdskMgdImpl");
	}

	/// <summary>
	/// Collects, then blocks until finalizers queued by that collection have run. Objects those
	/// finalizers release are left for a later collection.
	/// </summary>
	internal static void ForceGC()
	{
		GC.Collect();
		GC.WaitForPendingFinalizers();
	}

	/// <summary>
	/// The insert writes into the caller's result, which is then returned for chaining.
	/// </summary>
	internal static unsafe NativeInsertResult* ConstructInsertResult(NativeMapHead* head, NativeInsertResult* result, NativeEntry* value)
	{
		InsertIntoTree((NativeTree*)head, result, value);
		return result;
	}

	/// <summary>
	/// Destroys the iterator's head node but returns the iterator pointer itself, which the caller
	/// must no longer use as a live iterator.
	/// </summary>
	internal static unsafe NativeIterator* DestroyIterator(NativeIterator* iterator)
	{
		DestroyHeadNode((NativeHeadNode*)iterator);
		return iterator;
	}

	/// <summary>
	/// Adds 32 bytes to the pointer held in the iterator's first 8 bytes. A stored 0x1000 gives
	/// 0x1020.
	/// </summary>
	internal static unsafe NativeEndMarker* GetEndMarker(NativeIterator* iterator)
	{
		return (NativeEndMarker*)(*(long*)iterator + 32L);
	}

	/// <summary>
	/// Compares the first 8 bytes of each key, the same rule AreValuePairsEqual uses.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AreKeysEqual(NativeKeyCompare* left, NativeKeyCompare* right)
	{
		return *(long*)left == *(long*)right;
	}

	/// <summary>
	/// The iterator takes the tree's first 8 bytes as its position.
	/// </summary>
	internal static unsafe NativeIterator* CopyIteratorFromTree(NativeTree* tree, NativeIterator* iterator)
	{
		*(long*)iterator = *(long*)tree;
		return iterator;
	}

	/// <summary>
	/// Passes one pointer for both ends, so erasure starts from the tree's own address.
	/// </summary>
	internal static unsafe void ClearTree(NativeTree* tree)
	{
		EraseTreeNodes((NativeTreeLeft*)tree, (NativeTreeRight*)tree);
	}

	internal static unsafe void ReleaseContainer(NativeContainer* container)
	{
		ReleaseContainerStorage(container);
	}

	internal static unsafe NativeSelf* GetSelfReference(NativeSelf* self)
	{
		return self;
	}

	/// <summary>
	/// A root holding zero means there is no container to release. The root slot itself is not
	/// cleared afterwards.
	/// </summary>
	internal static unsafe void ReleaseRoot(NativeRoot* root)
	{
		ulong container = (ulong)(*(long*)root);
		if (container != 0ul)
		{
			ReleaseContainerStorage((NativeContainer*)container);
		}
	}

	/// <summary>
	/// A fixed value, returned whatever container is passed.
	/// </summary>
	internal static unsafe ulong GetContainerMaxSize(NativeContainer* container)
	{
		return 2305843009213693951ul;
	}

	internal static unsafe void AssignSlotAlt(NativeSlotAlt** target, NativeSlotAlt** source)
	{
		*(long*)target = *(long*)source;
	}

	/// <summary>
	/// Returns the same constant as GetNativeKeyBlockHash.
	/// </summary>
	internal static unsafe ulong GetTreeTypeHash(NativeTree* tree)
	{
		return 384307168202282325ul;
	}

	/// <summary>
	/// The cast throws if the handle holds some other type, and a handle with no target returns
	/// null.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe rennolix.JavascriptInvokeHandler GetJavascriptInvokeHandler(JavascriptHandleRef* reference)
	{
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)reference));
		return (rennolix.JavascriptInvokeHandler)handle.Target;
	}

	/// <summary>
	/// Replaces the target inside the existing handle and leaves the slot's value unchanged. The
	/// slot must already hold a handle from AllocJavascriptHandle, or FromIntPtr throws.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe JavascriptHandleRef* SetJavascriptInvokeHandler(JavascriptHandleRef* reference, rennolix.JavascriptInvokeHandler handler)
	{
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)reference));
		handle.Target = handler;
		return reference;
	}

	/// <summary>
	/// Frees the handle and zeroes the slot, so the next Alloc starts again from an empty slot.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeJavascriptHandle(JavascriptHandleRef* reference)
	{
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)reference));
		handle.Free();
		*(long*)reference = 0L;
	}

	/// <summary>
	/// Allocates a normal handle with a null target as a placeholder. The lifecycle runs Alloc,
	/// then Set, then Get, then Free, and only Free releases the handle.
	/// </summary>
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe JavascriptHandleRef* AllocJavascriptHandle(JavascriptHandleRef* reference)
	{
		IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
		*(long*)reference = (long)handle;
		return reference;
	}

	internal static unsafe void DisposeNavTreeNode(Ac3dDwfNavTreeNode* node)
	{
	}

	/// <summary>
	/// Follows the same byte arithmetic and choice of copy as CopyCharPointers, using the counted
	/// variants.
	/// </summary>
	internal static unsafe void CopyNavTreeNodes(Ac3dDwfNavTreeNode** destination, int bufferLength, Ac3dDwfNavTreeNode** source, int count, [MarshalAs(UnmanagedType.U1)] bool sameBuffer)
	{
		if (count > 0)
		{
			if (sameBuffer)
			{
				CheckedMemoryCopyCounted((void*)destination, (ulong)bufferLength * 8ul, (void*)source, (ulong)count * 8ul);
			}
			else
			{
				CopyDistinctMemoryCounted((void*)destination, (ulong)bufferLength * 8ul, (void*)source, (ulong)count * 8ul);
			}
		}
	}

	/// <summary>
	/// Applies the same check order and error codes as CheckedMemoryCopy.
	/// </summary>
	internal static unsafe int CheckedMemoryCopyCounted(void* destination, ulong destinationSize, void* source, ulong sourceSize)
	{
		if (sourceSize == 0ul)
		{
			return 0;
		}
		if (destination == null)
		{
			*_errno() = 22;
			_invalid_parameter_noinfo();
			return 22;
		}
		if (source == null)
		{
			*_errno() = 22;
			_invalid_parameter_noinfo();
			return 22;
		}
		if (destinationSize < sourceSize)
		{
			*_errno() = 34;
			_invalid_parameter_noinfo();
			return 34;
		}
		memmove(destination, source, sourceSize);
		return 0;
	}

	/// <summary>
	/// The placement form releases nothing, because placement construction owns no memory of its
	/// own.
	/// </summary>
	internal static unsafe void delete(void* memory, void* place, CrtPlacement.__clr_placement_new_t tag)
	{
	}

	/// <summary>
	/// These base publish, publish UI and metadata reactor handlers do nothing; the Mg reactor
	/// overloads further down forward them.
	/// </summary>
	internal static unsafe void OnPublishBeforeJob(AcPublishReactor* reactor, AcPublishBeforeJobInfo* info)
	{
	}

	internal static unsafe void OnPublishBeginJob(AcPublishReactor* reactor, AcPublishBeginJobInfo* info)
	{
	}

	internal static unsafe void OnPublishSheet(AcPublishReactor* reactor, AcPublishSheetInfo* info)
	{
	}

	internal static unsafe void OnPublishAggregation(AcPublishReactor* reactor, AcPublishAggregationInfo* info)
	{
	}

	internal static unsafe void OnPublishJobCompleted(AcPublishReactor* reactor, AcPublishReactorInfo* info)
	{
	}

	internal static unsafe void OnPublishJobFailed(AcPublishReactor* reactor, AcPublishReactorInfo* info)
	{
	}

	internal static unsafe void OnPublishJobCancelled(AcPublishReactor* reactor, AcPublishReactorInfo* info)
	{
	}

	internal static unsafe void OnPublishJobAborted(AcPublishReactor* reactor, AcPublishReactorInfo* info)
	{
	}

	internal static unsafe void OnPublishUIRegistryInit(AcPublishUIReactor* reactor, char* registryRoot, [MarshalAs(UnmanagedType.U1)] bool isReadRegistry)
	{
	}

	internal static unsafe void OnPublishUIAttach(AcPublishUIReactor* reactor, IUnknown** unknown, AcPublishUIReactorInfo* info)
	{
	}

	internal static unsafe void OnPublishUIDetach(AcPublishUIReactor* reactor, IUnknown** unknown, AcPublishUIReactorInfo* info)
	{
	}

	internal static unsafe void OnPublishUIRegistryLoad(AcPublishUIReactor* reactor, char* registryRoot, [MarshalAs(UnmanagedType.U1)] bool isReadRegistry)
	{
	}

	internal static unsafe void OnPublishUIRefresh(AcPublishUIReactor* reactor, IUnknown** unknown, AcPublishUIReactorInfo* info)
	{
	}

	internal static unsafe void OnPublishUIRegistrySave(AcPublishUIReactor* reactor, char* registryRoot, [MarshalAs(UnmanagedType.U1)] bool isReadRegistry)
	{
	}

	internal static unsafe void OnDmmSheetAdded(AcDMMReactor* reactor, AcDMMSheetReactorInfo* info)
	{
	}

	internal static unsafe void OnDmmEntityAdded(AcDMMReactor* reactor, AcDMMEntityReactorInfo* info)
	{
	}

	internal static unsafe void OnDmmEntityModified(AcDMMReactor* reactor, AcDMMEntityReactorInfo* info)
	{
	}

	internal static unsafe void OnDmmSheetModified(AcDMMReactor* reactor, AcDMMSheetReactorInfo* info)
	{
	}

	// The project's publish, publish UI and metadata reactors. Each notification whose bit is set
	// builds its arguments from the host's info and fires the event on the Publisher that the
	// reactor's slot holds. The bits follow the order of the notifications: the four job ends
	// map in turn onto AboutToEndPublishing, AboutToMoveFile, EndPublish and
	// CancelledOrFailedPublishing, the metadata sheet and entity adds and modifies onto BeginSheet,
	// BeginEntity, EndEntity and EndSheet.

	internal static unsafe void OnPublishBeforeJob(Autodesk.AutoCAD.Publishing.MgPublishReactor* reactor, AcPublishBeforeJobInfo* info)
	{
		// Nothing is built when PublisherFor returns null. Otherwise the same info pointer feeds
		// the sheet-set data, the raw pointer and the background flag.
		PublisherFor(reactor, 1L)?.FireAboutToBeginBackgroundPublishing(new Autodesk.AutoCAD.Publishing.AboutToBeginBackgroundPublishingEventArgs(PublishDsdData(info), new IntPtr(info), acplPublishInfoInBackground(info)));
	}

	internal static unsafe void OnPublishBeginJob(Autodesk.AutoCAD.Publishing.MgPublishReactor* reactor, AcPublishBeginJobInfo* info)
	{
		PublisherFor(reactor, 2L)?.FireAboutToBeginPublishing(new Autodesk.AutoCAD.Publishing.AboutToBeginPublishingEventArgs(PublishDsdData(info), new IntPtr(info), PublishLogger(info), acplPublishInfoInBackground(info)));
	}

	internal static unsafe void OnPublishSheet(Autodesk.AutoCAD.Publishing.MgPublishReactor* reactor, AcPublishSheetInfo* info)
	{
		// A null unique id becomes an empty string.
		PublisherFor(reactor, 4L)?.FireBeginPublishingSheet(new Autodesk.AutoCAD.Publishing.BeginPublishingSheetEventArgs(PublishLogger(info), new Autodesk.AutoCAD.PlottingServices.DsdEntry(new IntPtr(acplPublishInfoDsdEntry(info)), false), new string(acplPublishInfoUniqueId(info))));
	}

	internal static unsafe void OnPublishAggregation(Autodesk.AutoCAD.Publishing.MgPublishReactor* reactor, AcPublishAggregationInfo* info)
	{
		PublisherFor(reactor, 8L)?.FireBeginAggregation(new Autodesk.AutoCAD.Publishing.BeginAggregationEventArgs(new IntPtr(info), new string(acplPublishInfoDwfPassword(info)), new string(acplPublishInfoDwfFileName(info)), PublishLogger(info)));
	}

	internal static unsafe void OnPublishJobCompleted(Autodesk.AutoCAD.Publishing.MgPublishReactor* reactor, AcPublishReactorInfo* info)
	{
		PublisherFor(reactor, 16L)?.FireAboutToEndPublishing(PublishEndArgs(info));
	}

	internal static unsafe void OnPublishJobFailed(Autodesk.AutoCAD.Publishing.MgPublishReactor* reactor, AcPublishReactorInfo* info)
	{
		PublisherFor(reactor, 32L)?.FireAboutToMoveFile(PublishEndArgs(info));
	}

	internal static unsafe void OnPublishJobCancelled(Autodesk.AutoCAD.Publishing.MgPublishReactor* reactor, AcPublishReactorInfo* info)
	{
		PublisherFor(reactor, 64L)?.FireEndPublish(PublishEndArgs(info));
	}

	internal static unsafe void OnPublishJobAborted(Autodesk.AutoCAD.Publishing.MgPublishReactor* reactor, AcPublishReactorInfo* info)
	{
		PublisherFor(reactor, 128L)?.FireCancelledOrFailedPublishing(PublishEndArgs(info));
	}

	/// <summary>
	/// The options dialog is attached: the only publish UI notification the project forwards.
	/// </summary>
	internal static unsafe void OnPublishUIAttach(Autodesk.AutoCAD.Publishing.MgPublishUIReactor* reactor, IUnknown** unknown, AcPublishUIReactorInfo* info)
	{
		// The unknown pointer is passed on as it stands, without being wrapped.
		PublisherFor(reactor, 1L)?.FireInitPublishOptionsDialog(new Autodesk.AutoCAD.Publishing.PublishUIEventArgs(unknown, PublishDsdData(info), new IntPtr(info), acplPublishInfoInBackground(info)));
	}

	internal static unsafe void OnDmmSheetAdded(Autodesk.AutoCAD.Publishing.MgDwfMetadataManagerReactor* reactor, AcDMMSheetReactorInfo* info)
	{
		PublisherFor(reactor, 1L)?.FireBeginSheet(PublishSheetArgs(info));
	}

	internal static unsafe void OnDmmEntityAdded(Autodesk.AutoCAD.Publishing.MgDwfMetadataManagerReactor* reactor, AcDMMEntityReactorInfo* info)
	{
		PublisherFor(reactor, 2L)?.FireBeginEntity(PublishEntityArgs(info));
	}

	internal static unsafe void OnDmmEntityModified(Autodesk.AutoCAD.Publishing.MgDwfMetadataManagerReactor* reactor, AcDMMEntityReactorInfo* info)
	{
		PublisherFor(reactor, 4L)?.FireEndEntity(PublishEntityArgs(info));
	}

	internal static unsafe void OnDmmSheetModified(Autodesk.AutoCAD.Publishing.MgDwfMetadataManagerReactor* reactor, AcDMMSheetReactorInfo* info)
	{
		PublisherFor(reactor, 8L)?.FireEndSheet(PublishSheetArgs(info));
	}

	/// <summary>
	/// The Publisher whose slot a reactor holds, while the reactor forwards the bit; null otherwise.
	/// </summary>
	private static unsafe Autodesk.AutoCAD.Publishing.Publisher PublisherFor(void* reactor, long bit)
	{
		// The reactor pointer is read as a PublisherRef, so the reactor's first 8 bytes must hold
		// the Publisher's GCHandle value.
		return ReactorWants(reactor, bit) ? GetPublisher((PublisherRef*)reactor) : null;
	}

	/// <summary>
	/// The host keeps the sheet-set data and the logger; the wrappers do not own them.
	/// </summary>
	private static unsafe Autodesk.AutoCAD.PlottingServices.DsdData PublishDsdData(void* info)
	{
		return new Autodesk.AutoCAD.PlottingServices.DsdData(new IntPtr(acplPublishInfoDsdData(info)), false);
	}

	private static unsafe Autodesk.AutoCAD.PlottingServices.PlotLogger PublishLogger(void* info)
	{
		return new Autodesk.AutoCAD.PlottingServices.PlotLogger(new IntPtr(acplPublishInfoPlotLogger(info)), false);
	}

	/// <summary>
	/// All four job-end events share this one argument builder, so their handlers get the same
	/// fields. A null name becomes an empty string.
	/// </summary>
	private static unsafe Autodesk.AutoCAD.Publishing.PublishEventArgs PublishEndArgs(AcPublishReactorInfo* info)
	{
		return new Autodesk.AutoCAD.Publishing.PublishEventArgs(new string(acplPublishInfoDwfPassword(info)), new string(acplPublishInfoDwfFileName(info)), acplPublishInfoIsMultiSheetDwf(info), new string(acplPublishInfoTemporaryDwfFileName(info)));
	}

	/// <summary>
	/// Rotation, paper unit and plot type come back through out pointers and are cast numerically
	/// to the managed enums. The database is wrapped through RXObject.Create with false, and the
	/// layout id comes from its m_id.
	/// </summary>
	private static unsafe Autodesk.AutoCAD.Publishing.PublishSheetEventArgs PublishSheetArgs(AcDMMSheetReactorInfo* info)
	{
		int rotation, paperUnit, plotType;
		acplPublishInfoPlotSettings(info, &rotation, &paperUnit, &plotType);
		Autodesk.AutoCAD.DatabaseServices.Database database = (Autodesk.AutoCAD.DatabaseServices.Database)Autodesk.AutoCAD.Runtime.RXObject.Create(new IntPtr(acplPublishInfoDatabase(info)), false);
		Autodesk.AutoCAD.DatabaseServices.ObjectId layoutId = new Autodesk.AutoCAD.DatabaseServices.ObjectId(new IntPtr(acplPublishInfoLayoutId(info).m_id));
		return new Autodesk.AutoCAD.Publishing.PublishSheetEventArgs(new IntPtr(info), (Autodesk.AutoCAD.DatabaseServices.PlotRotation)rotation, (Autodesk.AutoCAD.DatabaseServices.PlotPaperUnit)paperUnit, PublishLogger(info), (Autodesk.AutoCAD.DatabaseServices.PlotType)plotType, database, layoutId);
	}

	/// <summary>
	/// The layer id comes from the effective block layer, and the entity and cancel flag are passed
	/// as they stand.
	/// </summary>
	private static unsafe Autodesk.AutoCAD.Publishing.PublishEntityEventArgs PublishEntityArgs(AcDMMEntityReactorInfo* info)
	{
		Autodesk.AutoCAD.DatabaseServices.ObjectId layerId = new Autodesk.AutoCAD.DatabaseServices.ObjectId(new IntPtr(acplPublishInfoEffectiveBlockLayerId(info).m_id));
		return new Autodesk.AutoCAD.Publishing.PublishEntityEventArgs(new IntPtr(info), acplPublishInfoEntity(info), PublishLogger(info), acplPublishInfoIsCancelled(info), new string(acplPublishInfoUniqueId(info)), layerId);
	}

	/// <summary>
	/// Throws if the handle holds another type, and returns null before SetPublishEventConnection
	/// has run.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe Autodesk.AutoCAD.Publishing.PublishEventConnection GetPublishEventConnection(PublishConnectionRef* reference)
	{
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)reference));
		return (Autodesk.AutoCAD.Publishing.PublishEventConnection)handle.Target;
	}

	/// <summary>
	/// Requires a slot already prepared by AllocPublishEventConnection. Only the handle's target
	/// changes.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe PublishConnectionRef* SetPublishEventConnection(PublishConnectionRef* reference, Autodesk.AutoCAD.Publishing.PublishEventConnection connection)
	{
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)reference));
		handle.Target = connection;
		return reference;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreePublishEventConnection(PublishConnectionRef* reference)
	{
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)reference));
		handle.Free();
		*(long*)reference = 0L;
	}

	/// <summary>
	/// Allocates a placeholder handle with a null target, following the same lifecycle as
	/// AllocJavascriptHandle.
	/// </summary>
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe PublishConnectionRef* AllocPublishEventConnection(PublishConnectionRef* reference)
	{
		IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
		*(long*)reference = (long)handle;
		return reference;
	}

	/// <summary>
	/// Reads the Publisher that PublisherFor returns. A zero slot throws.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe Autodesk.AutoCAD.Publishing.Publisher GetPublisher(PublisherRef* reference)
	{
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)reference));
		return (Autodesk.AutoCAD.Publishing.Publisher)handle.Target;
	}

	/// <summary>
	/// After this call, PublisherFor would throw on this reactor, so the reactor must stop
	/// forwarding first.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreePublisherHandle(PublisherRef* reference)
	{
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)reference));
		handle.Free();
		*(long*)reference = 0L;
	}

	internal static unsafe void DestroyJobQueue(NativeJobQueue* queue)
	{
		DestroyJobQueueStorage(queue);
	}

	/// <summary>
	/// GetGraphicsManagerHandle has the same body and returns the same object.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe Autodesk.AutoCAD.GraphicsSystem.Manager GetGraphicsManager(GraphicsManagerRef* reference)
	{
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)reference));
		return (Autodesk.AutoCAD.GraphicsSystem.Manager)handle.Target;
	}

	[SecuritySafeCritical]
	internal static unsafe Autodesk.AutoCAD.GraphicsSystem.Manager GetGraphicsManagerHandle(GraphicsManagerRef* reference)
	{
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)reference));
		return (Autodesk.AutoCAD.GraphicsSystem.Manager)handle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeGraphicsManagerHandle(GraphicsManagerRef* reference)
	{
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)reference));
		handle.Free();
		*(long*)reference = 0L;
	}

	/// <summary>
	/// Frees the 16-byte block only when deallocate is true; otherwise the block is left as it is.
	/// </summary>
	internal static unsafe void DeallocateBlockB(NativeBlockB* block, [MarshalAs(UnmanagedType.U1)] bool deallocate)
	{
		if (deallocate)
		{
			delete((void*)block, 16ul);
		}
	}

	/// <summary>
	/// Follows the same conditional 16-byte release as DeallocateBlockB.
	/// </summary>
	internal static unsafe void DeallocateBlockA(NativeBlockA* block, [MarshalAs(UnmanagedType.U1)] bool deallocate)
	{
		if (deallocate)
		{
			delete((void*)block, 16ul);
		}
	}

	/// <summary>
	/// Sizes are pointer counts times 8, and copying works as in CopyCharPointers, through the
	/// byte-checked variants.
	/// </summary>
	internal static unsafe void CopyGraphicsKernels(AcGsGraphicsKernel** destination, int bufferLength, AcGsGraphicsKernel** source, int count, [MarshalAs(UnmanagedType.U1)] bool sameBuffer)
	{
		if (count > 0)
		{
			if (sameBuffer)
			{
				CheckedMemoryCopyBytes((void*)destination, (ulong)bufferLength * 8ul, (void*)source, (ulong)count * 8ul);
			}
			else
			{
				CopyDistinctMemoryBytes((void*)destination, (ulong)bufferLength * 8ul, (void*)source, (ulong)count * 8ul);
			}
		}
	}

	/// <summary>
	/// Applies the same rule as CopyGraphicsKernels, here for model pointers.
	/// </summary>
	internal static unsafe void CopyGsModels(AcGsModel** destination, int bufferLength, AcGsModel** source, int count, [MarshalAs(UnmanagedType.U1)] bool sameBuffer)
	{
		if (count > 0)
		{
			if (sameBuffer)
			{
				CheckedMemoryCopyBytes((void*)destination, (ulong)bufferLength * 8ul, (void*)source, (ulong)count * 8ul);
			}
			else
			{
				CopyDistinctMemoryBytes((void*)destination, (ulong)bufferLength * 8ul, (void*)source, (ulong)count * 8ul);
			}
		}
	}

	/// <summary>
	/// These base graphics reactor handlers do nothing; forwarding is done by the CGsReactorImpl
	/// overloads below.
	/// </summary>
	internal static unsafe void OnGsViewAdded(AcGsReactor* reactor, AcGsView* view)
	{
	}

	internal static unsafe void OnGsViewRemoved(AcGsReactor* reactor, AcGsView* view)
	{
	}

	internal static unsafe void OnGsViewResized(AcGsReactor* reactor, AcGsView* view, int value)
	{
	}

	internal static unsafe void OnGsViewActivated(AcGsReactor* reactor, AcGsView* view, int value)
	{
	}

	internal static unsafe void OnGsKernelChanged(AcGsReactor* reactor, AcGsGraphicsKernel* kernel)
	{
	}

	internal static unsafe void OnGsViewEnabled(AcGsReactor* reactor, AcGsView* view, [MarshalAs(UnmanagedType.U1)] bool value)
	{
	}

	internal static unsafe void OnGsViewDisabled(AcGsReactor* reactor, AcGsView* view, [MarshalAs(UnmanagedType.U1)] bool value)
	{
	}

	/// <summary>
	/// The project's graphics reactor forwards each notification to the manager's events whose
	/// bits are set: view created 1, view destroyed 2, graphics unloaded 4, configuration modified
	/// 8, view to be updated 16, view updated 32.
	/// </summary>
	internal static unsafe void OnGsViewWasCreated(CGsReactorImpl* reactor, AcGsView* view)
	{
		// The native view is wrapped through View.Create for each event, and only after the
		// manager check succeeds.
		GsManagerFor(reactor, 1)?.FireViewWasCreated(new ViewEventArgs(View.Create(new IntPtr(view), false, true)));
	}

	internal static unsafe void OnGsViewToBeDestroyed(CGsReactorImpl* reactor, AcGsView* view)
	{
		GsManagerFor(reactor, 2)?.FireViewToBeDestroyed(new ViewEventArgs(View.Create(new IntPtr(view), false, true)));
	}

	internal static unsafe void OnGsToBeUnloaded(CGsReactorImpl* reactor)
	{
		// Unloading and configuration changes carry no data, so EventArgs.Empty is passed.
		GsManagerFor(reactor, 4)?.FireGsToBeUnloaded(EventArgs.Empty);
	}

	internal static unsafe void OnGsConfigWasModified(CGsReactorImpl* reactor)
	{
		GsManagerFor(reactor, 8)?.FireConfigWasModified(EventArgs.Empty);
	}

	internal static unsafe void OnGsViewToBeUpdated(CGsReactorImpl* reactor, AcGsView* view, int flags)
	{
		// The native flags are cast numerically to ViewUpdateFlags.
		GsManagerFor(reactor, 16)?.FireViewToBeUpdated(new ViewUpdateEventArgs(View.Create(new IntPtr(view), false, true), (ViewUpdateFlags)flags));
	}

	internal static unsafe void OnGsViewWasUpdated(CGsReactorImpl* reactor, AcGsView* view, int flags)
	{
		GsManagerFor(reactor, 32)?.FireViewWasUpdated(new ViewUpdateEventArgs(View.Create(new IntPtr(view), false, true), (ViewUpdateFlags)flags));
	}

	/// <summary>
	/// The manager a graphics reactor serves, while it forwards the bit; null otherwise.
	/// </summary>
	private static unsafe Manager GsManagerFor(CGsReactorImpl* reactor, long bit)
	{
		// The cast throws if the reactor's target is not a Manager.
		return ReactorWants(reactor, bit) ? (Manager)ReactorTarget(reactor) : null;
	}

	/// <summary>
	/// Applies the same check order and error codes as CheckedMemoryCopy.
	/// </summary>
	internal static unsafe int CheckedMemoryCopyBytes(void* destination, ulong destinationSize, void* source, ulong sourceSize)
	{
		if (sourceSize == 0ul)
		{
			return 0;
		}
		if (destination == null)
		{
			*_errno() = 22;
			_invalid_parameter_noinfo();
			return 22;
		}
		if (source == null)
		{
			*_errno() = 22;
			_invalid_parameter_noinfo();
			return 22;
		}
		if (destinationSize < sourceSize)
		{
			*_errno() = 34;
			_invalid_parameter_noinfo();
			return 34;
		}
		memmove(destination, source, sourceSize);
		return 0;
	}

	/// <summary>
	/// The wrapper is destroyed as its underlying settings container.
	/// </summary>
	internal static unsafe void DisposeProjectSettings(Autodesk.AutoCAD.SupportProject.ProjectSettingContainerWrapper* settings)
	{
		DestroySettingsContainer((Autodesk.AutoCAD.PAL.Settings.Container*)settings);
	}

	/// <summary>
	/// The collection is destroyed as a native folder list.
	/// </summary>
	internal static unsafe void DisposeSupportFolders(Autodesk.AutoCAD.SupportProject.SupportFolderCollection* folders)
	{
		DestroyFolderList((NativeFolderList*)folders);
	}

	/// <summary>
	/// Copy-constructs the block from the source.
	/// </summary>
	internal static unsafe void ejv(NativeBlock32* target, NativeBlock32* source)
	{
		// Unlike AssignFp, this does not clear the target first, so the target must be
		// uninitialized storage.
		CopyBlock32(target, source);
	}

	/// <summary>
	/// The guard is needed because clearing the target first would also empty the source when both
	/// are the same block. Clearing then copying keeps the target from holding old and new contents
	/// together.
	/// </summary>
	internal static unsafe NativeBlock32* AssignFp(NativeBlock32* target, NativeBlock32* source)
	{
		if ((IntPtr)target == (IntPtr)source)
		{
			return target;
		}
		ClearBlock32(target);
		CopyBlock32(target, source);
		return target;
	}

	/// <summary>
	/// Carries both exceptions, so the nested failure does not hide the primary one.
	/// </summary>
	internal static void ThrowNestedModuleLoadError(Exception innerException, Exception nestedException)
	{
		throw new ModuleLoading.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}

	internal static void ThrowModuleLoadError(string errorMessage)
	{
		throw new ModuleLoading.ModuleLoadException(errorMessage);
	}

	internal static void ThrowModuleLoadErrorWithInner(string errorMessage, Exception innerException)
	{
		throw new ModuleLoading.ModuleLoadException(errorMessage, innerException);
	}

	/// <summary>
	/// The handler runs when ModuleUninitializer fires.
	/// </summary>
	internal static void AddModuleUninitializer(EventHandler handler)
	{
		ModuleLoading.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}

	/// <summary>
	/// Reports false while the recorded reason is 0 or 1, and true for any other value.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool __scrt_is_safe_for_managed_code()
	{
		uint reason = __scrt_native_dllmain_reason;
		switch (reason)
		{
			case 0:
			case 1:
				return false;
		}
		return true;
	}

	/// <summary>
	/// Returns 0 for every cookie.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe int KeepAliveCookie(void* cookie)
	{
		GC.KeepAlive(int.MaxValue);
		return 0;
	}
}
