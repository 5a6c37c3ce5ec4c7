using System;
using System.Security;
using System.Collections;
using System.Threading;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Diagnostics.CodeAnalysis;

namespace CrtImplementationDetails
{
	/// <summary>
	/// Executes uninitialization for all initialized modules, providing the same guarantees or
	/// stronger guarantees than those experienced for subsequently unloaded modules.
	/// </summary>
	/// <remarks>
	/// This class allows that some uninitializers for statically-initialized-and-left-loaded
	/// modules may run before the uninitializers of previously loaded and unloaded modules.
	/// No other guarantee is made concerning the order in which uninitializers will be executed.
	/// </remarks>
	internal class ModuleUninitializer : Stack
	{
		/// <summary>
		/// Guards the access to the database of all loaded modules.
		/// </summary>
		[SuppressMessage( "Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields" )]
		private static readonly Object @lock = new Object ();

		/// <summary>
		/// The global singleton instance of this class.
		/// </summary>
		internal static ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer ();

		/// <summary>
		/// Initializes a new instance of the <see cref="ModuleUninitializer"/> class.
		/// </summary>
		[SecuritySafeCritical]
		private ModuleUninitializer ()
		{
			// One handler serves both domain unload and process exit, so registered cleanup runs
			// in either case.
			EventHandler handler = new EventHandler ( SingletonDomainUnload );
			System.AppDomain.CurrentDomain.DomainUnload += handler;
			System.AppDomain.CurrentDomain.ProcessExit += handler;
		}

		/// <summary>
		/// Add an event handler for a statically initialized module.
		/// </summary>
		[SuppressMessage( "Microsoft.Reliability", "CA2002:DoNotLockOnObjectsWithWeakIdentity" )]
		[SecuritySafeCritical]
		internal void AddHandler ( EventHandler handler )
		{
			// Using the critical lock avoids the need to specially handle
			// thread abort and stack overflow exceptions above the finally
			// block.
			bool lockTaken = false;
			// The constrained region and the lockTaken flag make sure the lock is released only if
			// it was actually taken, even if the thread is aborted.
			RuntimeHelpers.PrepareConstrainedRegions ();
			try
			{
				RuntimeHelpers.PrepareConstrainedRegions ();
				Monitor.Enter ( @lock, ref lockTaken );
				// Preparing the delegate ahead of time means it can be called during unload
				// without needing compilation then.
				RuntimeHelpers.PrepareDelegate ( handler );
				// Handlers are pushed onto the stack, so they are run newest first.
				Push ( handler );
			}
			finally
			{
				if ( lockTaken )
				{
					Monitor.Exit ( @lock );
				}
			}
		}

		#region Event Handlers and static finalization

		[SecurityCritical]
		[SuppressMessage( "Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline" )]
		static ModuleUninitializer ()
		{
		}

		/// <summary>
		/// Fires each delegate of each registered initialized module notification.
		/// </summary>
		[PrePrepareMethod]
		[SecurityCritical]
		[SuppressMessage( "Microsoft.Reliability", "CA2002:DoNotLockOnObjectsWithWeakIdentity" )]
		private void SingletonDomainUnload ( object source, EventArgs arguments )
		{
			// The critical lock avoids the need to specially handle
			// thread abort and stack overflow exceptions above the finally
			// block.
			bool lockTaken = false;
			RuntimeHelpers.PrepareConstrainedRegions ();
			try
			{
				RuntimeHelpers.PrepareConstrainedRegions ();
				Monitor.Enter ( @lock, ref lockTaken );
				// The handlers run while the lock is held, so an AddHandler call made at the same
				// time waits until all of them finish.
				foreach ( EventHandler handler in this )
				{
					handler.Invoke ( source, arguments );
				}
			}
			finally
			{
				if ( lockTaken )
				{
					Monitor.Exit ( @lock );
				}
			}
		}

		#endregion
	}
}
