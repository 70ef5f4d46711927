using System;
using System.Collections.Generic;
using Velnelin.Core;
using Velnelin.Core.Contacts;

namespace Velnelin.Providers.Persistence.SQLCompact
{
    public sealed partial class SqlCompactPersistenceProvider : PluginBase, ITransactionalPersistenceProvider, IUpgradeablePersistenceProvider
    {
        /// <summary>
        /// Deletes the specified message from a folder.
        /// </summary>
        /// <param name="owner">Specifies the owner of the data.</param>
        /// <param name="message">Specifies a message that needs to be deleted.</param>
        /// <param name="transaction">Specifies a transaction that contains this persistence operation.</param>
        /// <remarks>
        /// <para>
        /// Pass an instance of the <see cref="IMessage"/> interface as the <paramref name="message" /> parameter.
        /// If the message argument is null (Nothing in Visual Basic.NET) 
        /// an <see cref="ArgumentNullException"/> is thrown. In case that something goes wrong during the 
        /// persist operation, a <see cref="PersistenceException"/> is thrown.  
        /// </para>
        /// <para>
        ///	The persistence provider tries to obtain a write lock on the data over the course of the delete operation.
        /// If it's unable to do so, the method throws a <see cref="PersistenceException"/> in which the 
        /// <see cref="PersistenceException.Reason" /> property represents the <see cref="PersistenceFailureReasons" />
        /// value that describes the cause of a failure. 
        /// </para>
        /// </remarks>
        public void Delete(IUser owner, IMessage message, IPersistenceTransaction transaction)
        {
            // Every argument check sits before the try, so an ArgumentNullException reaches the
            // caller as is and is not turned into a persistence exception.
            Utility.EnsureNotNull(owner, "owner");
            Utility.EnsureNotNull(message, "message");
            Utility.EnsureNotNull(transaction, "transaction");

            try
            {
                // This method takes ownership of the caller's transaction and disposes it on every
                // path that gets this far, so the caller must not use it again afterwards.
                using (transaction)
                {
                    try
                    {
                        // The message row changes and the commit run in one unit, so a failure in
                        // either leaves nothing half deleted.
                        DeleteMessageImpl(owner, message, transaction);
                        transaction.Commit();
                    }
                    catch
                    {
                        // Roll back inside the using block, so it runs before the transaction is
                        // disposed, and then rethrow so the outer catch logs the failure.
                        transaction.Rollback();
                        throw;
                    }                    
                }

                // invalidate data item so it can never be used again
                InvalidateDataItem(message);
            }
            catch (Exception ex)
            {
                // Any failure from the delete, commit or rollback, including a persistence
                // exception thrown further down, passes through CreatePersistenceException before
                // it reaches the caller.
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                throw CreatePersistenceException(ex);
            }
        }

        /// <summary>
        /// Persists the specified document.
        /// </summary>
        /// <param name="owner">Specifies the owner of the data.</param>
        /// <param name="document">Specifies a document that needs to be persisted.</param>
        /// <remarks>
        /// <para>
        /// Pass an instance of the <see cref="IDocument"/> interface as the <paramref name="document" /> parameter.
        /// If the document argument is null (Nothing in Visual Basic.NET) 
        /// an <see cref="ArgumentNullException"/> is thrown. In case that something goes wrong during the 
        /// persist operation, a <see cref="PersistenceException"/> is thrown.  
        /// </para>
        /// <para>
        ///	The persistence provider tries to obtain a write lock on the data over the course of the save operation.
        /// If it's unable to do so, the method throws a <see cref="PersistenceException"/> in which the 
        /// <see cref="PersistenceException.Reason" /> property represents the <see cref="PersistenceFailureReasons" />
        /// value that describes the cause of a failure. 
        /// </para>
        /// </remarks>
        public void Save(IUser owner, IDocument document)
        {
            // These checks run before a transaction is opened, so a null argument never leaves an
            // unused transaction behind.
            Utility.EnsureNotNull(owner, "owner");
            Utility.EnsureNotNull(document, "document");

            try
            {
                // The new transaction is handed to the overload below, which commits or rolls it
                // back and disposes it, so it is not disposed here.
                Save(owner, document, BeginTransaction());
            }
            catch (PersistenceException)
            {
                // The overload below has already logged and wrapped its failure, so it is rethrown
                // unchanged rather than wrapped and logged a second time.
                throw;
            }
            catch (Exception ex)
            {
                // Only failures from outside the delegated call reach this point, such as
                // BeginTransaction itself throwing.
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                throw CreatePersistenceException(ex);
            }
        }

        /// <summary>
        /// Persists a collection of documents.
        /// </summary>
        /// <param name="owner">Specifies the owner of the data.</param>
        /// <param name="documents">Specifies a collection of documents that needs to be persisted.</param>
        /// <remarks>
        /// <para>
        /// Pass an instance of the <see cref="IDocumentCollection"/> interface as the <paramref name="documents" /> parameter.
        /// If the documents argument is null (Nothing in Visual Basic.NET) 
        /// an <see cref="ArgumentNullException"/> is thrown. In case that something goes wrong during the 
        /// persist operation, a <see cref="PersistenceException"/> is thrown.  
        /// </para>
        /// <para>
        ///	The persistence provider tries to obtain a write lock on the data over the course of the save operation.
        /// If it's unable to do so, the method throws a <see cref="PersistenceException"/> in which the 
        /// <see cref="PersistenceException.Reason" /> property represents the <see cref="PersistenceFailureReasons" />
        /// value that describes the cause of a failure. 
        /// </para>
        /// </remarks>
        public void Save(IUser owner, IDocumentCollection documents)
        {
            Utility.EnsureNotNull(owner, "owner");
            Utility.EnsureNotNull(documents, "documents");

            try
            {
                // The transaction opened here becomes the property of the overload below, which
                // disposes it whether the save succeeds or fails.
                Save(owner, documents, BeginTransaction());
            }
            catch (PersistenceException)
            {
                // Rethrown unchanged so the caller does not get a persistence exception wrapped
                // inside another one.
                throw;
            }
            catch (Exception ex)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                throw CreatePersistenceException(ex);
            }
        }


        /// <summary>
        /// Persists the specified document.
        /// </summary>
        /// <param name="owner">Specifies the owner of the data.</param>
        /// <param name="document">Specifies a document that needs to be persisted.</param>
        /// <param name="transaction">Specifies a transaction that contains this persistence operation.</param>
        /// <remarks>
        /// <para>
        /// Pass an instance of the <see cref="IDocument"/> interface as the <paramref name="document" /> parameter.
        /// If the document argument is null (Nothing in Visual Basic.NET) 
        /// an <see cref="ArgumentNullException"/> is thrown. In case that something goes wrong during the 
        /// persist operation, a <see cref="PersistenceException"/> is thrown.  
        /// </para>
        /// <para>
        ///	The persistence provider tries to obtain a write lock on the data over the course of the save operation.
        /// If it's unable to do so, the method throws a <see cref="PersistenceException"/> in which the 
        /// <see cref="PersistenceException.Reason" /> property represents the <see cref="PersistenceFailureReasons" />
        /// value that describes the cause of a failure. 
        /// </para>
        /// </remarks>
        public void Save(IUser owner, IDocument document, IPersistenceTransaction transaction)
        {
            Utility.EnsureNotNull(owner, "owner");
            Utility.EnsureNotNull(document, "document");
            Utility.EnsureNotNull(transaction, "transaction");

            try
            {
                // The caller's transaction is disposed when this block ends, so one transaction
                // can carry only one call to this method.
                using (transaction)
                {
                    try
                    {
                        // The commit comes only after the whole document is written, so a failure
                        // part way through is rolled back as one unit.
                        SaveDocumentImpl(owner, document, transaction);
                        transaction.Commit();
                    }
                    catch
                    {
                        // Rollback must come before the rethrow; after the using block ends the
                        // transaction is disposed and can no longer be rolled back.
                        transaction.Rollback();
                        throw;
                    }
                }
            }
            catch (Exception ex)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                throw CreatePersistenceException(ex);
            }
        }

        /// <summary>
        /// Persists a collection of documents.
        /// </summary>
        /// <param name="owner">Specifies the owner of the data.</param>
        /// <param name="documents">Specifies a collection of documents that needs to be persisted.</param>
        /// <param name="transaction">Specifies a transaction that contains this persistence operation.</param>
        /// <remarks>
        /// <para>
        /// Pass an instance of the <see cref="IDocumentCollection"/> interface as the <paramref name="documents" /> parameter.
        /// If the documents argument is null (Nothing in Visual Basic.NET) 
        /// an <see cref="ArgumentNullException"/> is thrown. In case that something goes wrong during the 
        /// persist operation, a <see cref="PersistenceException"/> is thrown.  
        /// </para>
        /// <para>
        ///	The persistence provider tries to obtain a write lock on the data over the course of the save operation.
        /// If it's unable to do so, the method throws a <see cref="PersistenceException"/> in which the 
        /// <see cref="PersistenceException.Reason" /> property represents the <see cref="PersistenceFailureReasons" />
        /// value that describes the cause of a failure. 
        /// </para>
        /// </remarks>
        public void Save(IUser owner, IDocumentCollection documents, IPersistenceTransaction transaction)
        {
            Utility.EnsureNotNull(owner, "owner");
            Utility.EnsureNotNull(documents, "documents");
            Utility.EnsureNotNull(transaction, "transaction");

            try
            {
                // The transaction passed in is owned and disposed here, whether the save commits
                // or fails.
                using (transaction)
                {
                    try
                    {
                        // The whole collection is saved under one commit, so if any document
                        // fails, none of the collection's changes are kept.
                        SaveDocumentsImpl(owner, documents, transaction);
                        transaction.Commit();
                    }
                    catch
                    {
                        transaction.Rollback();
                        throw;
                    }
                }
            }
            catch (Exception ex)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                throw CreatePersistenceException(ex);
            }
        }


        /// <summary>
        /// Loads a collection of documents.
        /// </summary>
        /// <param name="owner">Specifies the owner of the data.</param>
        /// <param name="filter">Specifies a filter to be applied on the loaded collection.</param>
        /// <param name="collectionToUpdate">Specifies a collection to fill; a new one is created when null.</param>
        /// <remarks>
        /// <para>
        /// Returns a collection that contains an instance of the <see cref="IDocument"/> interface.
        /// If something goes wrong during the load operation, a <see cref="PersistenceException"/> is thrown.  
        /// </para>
        /// <para>
        /// The load operation can be constrained by specifying a filter in the <see cref="IDataItemCollection.Filter"/> property
        /// of the <see cref="IDocumentCollection"/> interface.
        /// </para>
        /// <para>
        ///	The persistence provider tries to obtain a write lock on the data over the course of the load operation.
        /// If it's unable to do so, the method throws a <see cref="PersistenceException"/> in which the 
        /// <see cref="PersistenceException.Reason" /> property represents the <see cref="PersistenceFailureReasons" />
        /// value that describes the cause of a failure. 
        /// </para>
        /// </remarks>
        public IDocumentCollection Load(IUser owner, IDataFilter filter, IDocumentCollection collectionToUpdate)
        {
            Utility.EnsureNotNull(owner, "owner");
            Utility.EnsureNotNull(filter, "filter");
            // When no collection is passed, results go into a new empty one, so a caller can pass
            // null to get a fresh result.
            collectionToUpdate = (collectionToUpdate != null) ? collectionToUpdate : new DocumentCollection();

            try
            {
                // Reads run in a read-only transaction that is never committed; disposing it at
                // the end of the block ends it.
                using (IPersistenceTransaction tmpTransaction = BeginReadonlyTransaction())
                {
                    // The result is computed before the transaction is disposed, so loading does
                    // not outlive the transaction.
                    return LoadDocumentCollectionImpl(owner, filter, collectionToUpdate, tmpTransaction);
                }
            }
            catch (Exception ex)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                throw CreatePersistenceException(ex);
            }
        }

        /// <summary>
        /// Deletes the specified document from a folder.
        /// </summary>
        /// <param name="owner">Specifies the owner of the data.</param>
        /// <param name="document">Specifies a document that needs to be deleted.</param>
        /// <remarks>
        /// <para>
        /// Pass an instance of the <see cref="IDocument"/> interface as the <paramref name="document" /> parameter.
        /// If the document argument is null (Nothing in Visual Basic.NET) 
        /// an <see cref="ArgumentNullException"/> is thrown. In case that something goes wrong during the 
        /// persist operation, a <see cref="PersistenceException"/> is thrown.  
        /// </para>
        /// <para>
        ///	The persistence provider tries to obtain a write lock on the data over the course of the delete operation.
        /// If it's unable to do so, the method throws a <see cref="PersistenceException"/> in which the 
        /// <see cref="PersistenceException.Reason" /> property represents the <see cref="PersistenceFailureReasons" />
        /// value that describes the cause of a failure. 
        /// </para>
        /// </remarks>
        public void Delete(IUser owner, IDocument document)
        {
            Utility.EnsureNotNull(owner, "owner");
            Utility.EnsureNotNull(document, "document");

            try
            {
                // A null transaction can't reach the overload from here, since BeginTransaction
                // supplies it; that overload disposes it.
                Delete(owner, document, BeginTransaction());
            }
            catch (PersistenceException)
            {
                // Rethrown as is, since the overload below has already logged it and turned it
                // into a persistence exception.
                throw;
            }
            catch (Exception ex)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                throw CreatePersistenceException(ex);
            }
        }


        /// <summary>
        /// Deletes the specified document from a folder.
        /// </summary>
        /// <param name="owner">Specifies the owner of the data.</param>
        /// <param name="document">Specifies a document that needs to be deleted.</param>
        /// <param name="transaction">Specifies a transaction that contains this persistence operation.</param>
        /// <remarks>
        /// <para>
        /// Pass an instance of the <see cref="IDocument"/> interface as the <paramref name="document" /> parameter.
        /// If the document argument is null (Nothing in Visual Basic.NET) 
        /// an <see cref="ArgumentNullException"/> is thrown. In case that something goes wrong during the 
        /// persist operation, a <see cref="PersistenceException"/> is thrown.  
        /// </para>
        /// <para>
        ///	The persistence provider tries to obtain a write lock on the data over the course of the delete operation.
        /// If it's unable to do so, the method throws a <see cref="PersistenceException"/> in which the 
        /// <see cref="PersistenceException.Reason" /> property represents the <see cref="PersistenceFailureReasons" />
        /// value that describes the cause of a failure. 
        /// </para>
        /// </remarks>
        public void Delete(IUser owner, IDocument document, IPersistenceTransaction transaction)
        {
            Utility.EnsureNotNull(owner, "owner");
            Utility.EnsureNotNull(document, "document");
            Utility.EnsureNotNull(transaction, "transaction");

            try
            {
                // The local name only gives the using block its variable; it is the same object as
                // the transaction argument, which is used directly below.
                using (IPersistenceTransaction managedTransaction = transaction)
                {
                    try
                    {
                        // Deletion and commit share one transaction, so the document stays in
                        // storage if either step fails.
                        DeleteDocumentImpl(owner, document, transaction);
                        transaction.Commit();
                    }
                    catch
                    {
                        // Rollback runs before disposal, then the exception goes on to the outer
                        // handler for logging.
                        transaction.Rollback();
                        throw;
                    }
                }

                // invalidate DataItem so it can't be used again
                InvalidateDataItem(document);
            }
            catch (Exception ex)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                throw CreatePersistenceException(ex);
            }
        }


        /// <summary>
        /// Persists the specified folder.
        /// </summary>
        /// <param name="owner">Specifies the owner of the data.</param>
        /// <param name="folder">Specifies a folder that needs to be persisted.</param>
        /// <remarks>
        /// <para>
        /// Pass an instance of the <see cref="IFolder"/> interface as the <paramref name="folder" /> parameter.
        /// If the folder argument is null (Nothing in Visual Basic.NET) 
        /// an <see cref="ArgumentNullException"/> is thrown. In case that something goes wrong during the 
        /// persist operation, a <see cref="PersistenceException"/> is thrown.  
        /// </para>
        /// <para>
        ///	The persistence provider tries to obtain a write lock on the data over the course of the save operation.
        /// If it's unable to do so, the method throws a <see cref="PersistenceException"/> in which the 
        /// <see cref="PersistenceException.Reason" /> property represents the <see cref="PersistenceFailureReasons" />
        /// value that describes the cause of a failure. 
        /// </para>
        /// </remarks>
        public void Save(IUser owner, IFolder folder)
        {
            Utility.EnsureNotNull(owner, "owner");
            Utility.EnsureNotNull(folder, "folder");

            try
            {
                // The transaction overload disposes the transaction it is given, so nothing here
                // needs to close it.
                Save(owner, folder, BeginTransaction());
            }
            catch (PersistenceException)
            {
                // Rethrown unchanged to avoid wrapping an already wrapped failure.
                throw;
            }
            catch (Exception ex)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                throw CreatePersistenceException(ex);
            }
        }


        /// <summary>
        /// Persists the specified folder.
        /// </summary>
        /// <param name="owner">Specifies the owner of the data.</param>
        /// <param name="folder">Specifies a folder that needs to be persisted.</param>
        /// <param name="transaction">Specifies a transaction that contains this persistence operation.</param>
        /// <remarks>
        /// <para>
        /// Pass an instance of the <see cref="IFolder"/> interface as the <paramref name="folder" /> parameter.
        /// If the folder argument is null (Nothing in Visual Basic.NET) 
        /// an <see cref="ArgumentNullException"/> is thrown. In case that something goes wrong during the 
        /// persist operation, a <see cref="PersistenceException"/> is thrown.  
        /// </para>
        /// <para>
        ///	The persistence provider tries to obtain a write lock on the data over the course of the save operation.
        /// If it's unable to do so, the method throws a <see cref="PersistenceException"/> in which the 
        /// <see cref="PersistenceException.Reason" /> property represents the <see cref="PersistenceFailureReasons" />
        /// value that describes the cause of a failure. 
        /// </para>
        /// </remarks>
        public void Save(IUser owner, IFolder folder, IPersistenceTransaction transaction)
        {
            Utility.EnsureNotNull(owner, "owner");
            Utility.EnsureNotNull(folder, "folder");
            Utility.EnsureNotNull(transaction, "transaction");

            try
            {
                // The caller's transaction ends here: it is committed or rolled back, and then
                // disposed.
                using (transaction)
                {
                    try
                    {
                        // Folder changes are made visible only by the commit that follows.
                        SaveFolderImpl(owner, folder, transaction);
                        transaction.Commit();
                    }
                    catch
                    {
                        transaction.Rollback();
                        throw;
                    }
                }
            }
            catch (Exception ex)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                throw CreatePersistenceException(ex);
            }
        }


        /// <summary>
        /// Persists a collection of folders.
        /// </summary>
        /// <param name="owner">Specifies the owner of the data.</param>
        /// <param name="folders">Specifies a collection of folders that needs to be persisted.</param>
        /// <remarks>
        /// <para>
        /// Pass an instance of the <see cref="IFolderCollection"/> interface as the <paramref name="folders" /> parameter.
        /// If the folders argument is null (Nothing in Visual Basic.NET) 
        /// an <see cref="ArgumentNullException"/> is thrown. In case that something goes wrong during the 
        /// persist operation, a <see cref="PersistenceException"/> is thrown.  
        /// </para>
        /// <para>
        ///	The persistence provider tries to obtain a write lock on the data over the course of the save operation.
        /// If it's unable to do so, the method throws a <see cref="PersistenceException"/> in which the 
        /// <see cref="PersistenceException.Reason" /> property represents the <see cref="PersistenceFailureReasons" />
        /// value that describes the cause of a failure. 
        /// </para>
        /// </remarks>
        public void Save(IUser owner, IFolderCollection folders)
        {
            Utility.EnsureNotNull(owner, "owner");
            Utility.EnsureNotNull(folders, "folders");

            try
            {
                // One new transaction covers the whole folder collection, and the overload below
                // takes ownership of it.
                Save(owner, folders, BeginTransaction());
            }
            catch (PersistenceException)
            {
                throw;
            }
            catch (Exception ex)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                throw CreatePersistenceException(ex);
            }
        }


        /// <summary>
        /// Persists a collection of folders.
        /// </summary>
        /// <param name="owner">Specifies the owner of the data.</param>
        /// <param name="folders">Specifies a collection of folders that needs to be persisted.</param>
        /// <param name="transaction">Specifies a transaction that contains this persistence operation.</param>
        /// <remarks>
        /// <para>
        /// Pass an instance of the <see cref="IFolderCollection"/> interface as the <paramref name="folders" /> parameter.
        /// If the folders argument is null (Nothing in Visual Basic.NET) 
        /// an <see cref="ArgumentNullException"/> is thrown. In case that something goes wrong during the 
        /// persist operation, a <see cref="PersistenceException"/> is thrown.  
        /// </para>
        /// <para>
        ///	The persistence provider tries to obtain a write lock on the data over the course of the save operation.
        /// If it's unable to do so, the method throws a <see cref="PersistenceException"/> in which the 
        /// <see cref="PersistenceException.Reason" /> property represents the <see cref="PersistenceFailureReasons" />
        /// value that describes the cause of a failure. 
        /// </para>
        /// </remarks>
        public void Save(IUser owner, IFolderCollection folders, IPersistenceTransaction transaction)
        {
            Utility.EnsureNotNull(owner, "owner");
            Utility.EnsureNotNull(folders, "folders");
            Utility.EnsureNotNull(transaction, "transaction");

            try
            {
                using (transaction)
                {
                    try
                    {
                        // All folders in the collection commit together or not at all.
                        SaveFoldersImpl(owner, folders, transaction);
                        transaction.Commit();
                    }
                    catch
                    {
                        transaction.Rollback();
                        throw;
                    }
                }
            }
            catch (Exception ex)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                throw CreatePersistenceException(ex);
            }
        }


        /// <summary>
        /// Moves the specified source folder in to the target folder.
        /// </summary>
        /// <param name="owner">Specifies the owner of the data.</param>
        /// <param name="source">Specifies a folder that needs to be moved.</param>
        /// <param name="target">Specifies a destination folder of the move operation.</param>
        /// <remarks>
        /// <para>
        /// Pass an instance of the <see cref="IFolder"/> interface as the <paramref name="source" /> parameter.
        /// If the source or target is null (Nothing in Visual Basic.NET) 
        /// an <see cref="ArgumentNullException"/> is thrown. In case that something goes wrong during the 
        /// persist operation, a <see cref="PersistenceException"/> is thrown.  
        /// </para>
        /// <para>
        ///	If the <paramref name="source" /> equals the <paramref name="target" />, an 
        /// <see cref="ArgumentException"/> is thrown.
        /// </para>
        /// </remarks>
        public void Move(IUser owner, IFolder source, IFolder target)
        {
            Utility.EnsureNotNull(owner, "owner");
            Utility.EnsureNotNull(source, "source");
            Utility.EnsureNotNull(target, "target");

            // Checked before a transaction is opened, so a move onto itself costs no database
            // work; folders are compared by DataId, not by reference.
            if (source.DataId == target.DataId)
                throw new ArgumentException("Can't move a folder to itself");

            try
            {
                // The target's New flag is checked here as well, before the transaction is
                // opened, so a rejected target leaves no open transaction behind.
                if ((target.Flags & DataItemFlags.New) == DataItemFlags.New)
                    throw new ArgumentException("Target folder should be saved, before trying to move another folder into it");
                Move(owner, source, target, BeginTransaction());
            }
            catch (PersistenceException)
            {
                // Rethrown unchanged, because the overload below already logged and wrapped its
                // own failures.
                throw;
            }
            catch (Exception ex)
            {
                // An ArgumentException raised for an unsaved target, here or by the overload below
                // before its try block, ends up here and is wrapped as a persistence exception.
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                throw CreatePersistenceException(ex);
            }
        }


        /// <summary>
        /// Moves the specified source folder in to the target folder.
        /// </summary>
        /// <param name="owner">Specifies the owner of the data.</param>
        /// <param name="source">Specifies a folder that needs to be moved.</param>
        /// <param name="target">Specifies a destination folder of the move operation.</param>
        /// <param name="transaction">Specifies a transaction that contains this persistence operation.</param>
        /// <remarks>
        /// <para>
        /// Pass an instance of the <see cref="IFolder"/> interface as the <paramref name="source" /> parameter.
        /// If the source or target is null (Nothing in Visual Basic.NET) 
        /// an <see cref="ArgumentNullException"/> is thrown. In case that something goes wrong during the 
        /// persist operation, a <see cref="PersistenceException"/> is thrown.  
        /// </para>
        /// <para>
        ///	If the <paramref name="source" /> equals the <paramref name="target" />, or the target folder
        /// has not been saved yet, an <see cref="ArgumentException"/> is thrown.
        /// </para>
        /// </remarks>
        public void Move(IUser owner, IFolder source, IFolder target, IPersistenceTransaction transaction)
        {
            Utility.EnsureNotNull(owner, "owner");
            Utility.EnsureNotNull(source, "source");
            Utility.EnsureNotNull(target, "target");

            // Two folder objects with the same DataId count as the same folder even if they are
            // different instances.
            if (source.DataId == target.DataId)
                throw new ArgumentException("Can't move a folder to itself");
            // A target still flagged New has no stored row yet, so there is nothing in storage to
            // move the source under.
            if ((target.Flags & DataItemFlags.New) == DataItemFlags.New)
                throw new ArgumentException("Target folder should be saved, before trying to move another folder into it");

            // The transaction is checked only after the folder checks, so with a bad source or
            // target an ArgumentException is thrown even when the transaction is null.
            Utility.EnsureNotNull(transaction, "transaction");

            try
            {
                // Argument failures above happen before this point and leave the caller's
                // transaction open; from here on it is disposed on every path.
                using (IPersistenceTransaction managedTransaction = transaction)
                {
                    try
                    {
                        // The whole move, including any changes to the folders under it, commits
                        // or rolls back as one unit.
                        MoveFolderImpl(owner, source, target, transaction);
                        transaction.Commit();
                    }
                    catch
                    {
                        transaction.Rollback();
                        throw;
                    }
                }
            }
            catch (Exception ex)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                throw CreatePersistenceException(ex);
            }
        }


        /// <summary>
        /// Moves the specified data item in to the target folder.
        /// </summary>
        /// <param name="owner">Specifies the owner of the data.</param>
        /// <param name="source">Specifies the source folder where the data item should be moved from.</param>
        /// <param name="target">Specifies the target folder where the data item should be moved to.</param>
        /// <param name="dataItem">Specifies a data item that needs to be moved.</param>
        /// <remarks>
        /// <para>
        /// Pass an instance of the <see cref="IDataItem"/> interface as the <paramref name="dataItem" /> parameter.
        /// If the data item is null (Nothing in Visual Basic.NET) an <see cref="ArgumentNullException"/> is thrown.
        /// In case that something goes wrong during the persist operation, a <see cref="PersistenceException"/> is thrown.  
        /// </para>
        /// <para>
        ///	Either <paramref name="source" /> or <paramref name="target" /> may be omitted, but not both; 
        /// otherwise an <see cref="ArgumentNullException"/> is thrown.
        /// </para>
        /// <para>
        ///	If the <paramref name="source" /> equals the <paramref name="target" />, nothing is moved.
        /// </para>
        /// </remarks>
        public void Move(IUser owner, IFolder source, IFolder target, IDataItem dataItem)
        {
            Utility.EnsureNotNull(owner, "owner");
            // Either folder may be null, but not both: the source is required only when there is
            // no target, and the target only when there is no source.
            if ((target == null))
                Utility.EnsureNotNull(source, "source");
            if ((source == null))
                Utility.EnsureNotNull(target, "target");
            Utility.EnsureNotNull(dataItem, "dataItem");

            // The same folder on both sides means there is nothing to move; this returns quietly
            // and never opens a transaction. With either side null the comparison is skipped.
            if (((source != null) && (target != null)) && (source.DataId == target.DataId))
            {
                return;
            }

            try
            {
                // Reached only with at least one folder set; the overload below repeats the checks
                // and owns the transaction opened here.
                Move(owner, source, target, dataItem, BeginTransaction());
            }
            catch (PersistenceException)
            {
                throw;
            }
            catch (Exception ex)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                throw CreatePersistenceException(ex);
            }
        }


        /// <summary>
        /// Moves the specified data item in to the target folder.
        /// </summary>
        /// <param name="owner">Specifies the owner of the data.</param>
        /// <param name="source">Specifies the source folder where the data item should be moved from.</param>
        /// <param name="target">Specifies the target folder where the data item should be moved to.</param>
        /// <param name="dataItem">Specifies a data item that needs to be moved.</param>
        /// <param name="transaction">Specifies a transaction that contains this persistence operation.</param>
        /// <remarks>
        /// <para>
        /// Pass an instance of the <see cref="IDataItem"/> interface as the <paramref name="dataItem" /> parameter.
        /// If the data item is null (Nothing in Visual Basic.NET) an <see cref="ArgumentNullException"/> is thrown.
        /// In case that something goes wrong during the persist operation, a <see cref="PersistenceException"/> is thrown.  
        /// </para>
        /// <para>
        ///	Either <paramref name="source" /> or <paramref name="target" /> may be omitted, but not both; 
        /// otherwise an <see cref="ArgumentNullException"/> is thrown.
        /// </para>
        /// <para>
        ///	If the <paramref name="source" /> equals the <paramref name="target" />, nothing is moved.
        /// </para>
        /// </remarks>
        public void Move(IUser owner, IFolder source, IFolder target, IDataItem dataItem, IPersistenceTransaction transaction)
        {
            Utility.EnsureNotNull(owner, "owner");
            // Same either-or rule as above: an item can be moved in from nowhere (null source) or
            // out to nowhere (null target), but one side has to be set.
            if ((target == null))
                Utility.EnsureNotNull(source, "source");
            if ((source == null))
                Utility.EnsureNotNull(target, "target");
            Utility.EnsureNotNull(dataItem, "dataItem");

            // This early return comes before the using block, so in this case the caller's
            // transaction is neither committed nor disposed and stays with the caller.
            if (((source != null) && (target != null)) && (source.DataId == target.DataId))
            {
                return;
            }

            // The transaction is checked only once a move is actually going to happen, so a
            // same-folder call with a null transaction returns without error.
            Utility.EnsureNotNull(transaction, "transaction");

            try
            {
                using (IPersistenceTransaction managedTransaction = transaction)
                {
                    try
                    {
                        // Removing the item from the source and adding it to the target commit
                        // together, so the item is never left in both folders or in neither.
                        MoveDataItemImpl(owner, source, target, dataItem, transaction);
                        transaction.Commit();
                    }
                    catch
                    {
                        transaction.Rollback();
                        throw;
                    }
                }
            }
            catch (Exception ex)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                throw CreatePersistenceException(ex);
            }
        }


        /// <summary>
        /// Deletes the specified folder.
        /// </summary>
        /// <param name="owner">Specifies the owner of the data.</param>
        /// <param name="folder">Specifies a folder that needs to be deleted.</param>
        /// <remarks>
        /// <para>
        /// Pass an instance of the <see cref="IFolder"/> interface as the <paramref name="folder" /> parameter.
        /// If the folder argument is null (Nothing in Visual Basic.NET) 
        /// an <see cref="ArgumentNullException"/> is thrown. In case that something goes wrong during the 
        /// persist operation, a <see cref="PersistenceException"/> is thrown.  
        /// </para>
        /// <para>
        ///	The persistence provider tries to obtain a write lock on the data over the course of the delete operation.
        /// If it's unable to do so, the method throws a <see cref="PersistenceException"/> in which the 
        /// <see cref="PersistenceException.Reason" /> property represents the <see cref="PersistenceFailureReasons" />
        /// value that describes the cause of a failure. 
        /// </para>
        /// </remarks>
        public void Delete(IUser owner, IFolder folder)
        {
            Utility.EnsureNotNull(owner, "owner");
            Utility.EnsureNotNull(folder, "folder");

            try
            {
                // Ownership of the new transaction passes to the overload below, which commits or
                // rolls back and then disposes it.
                Delete(owner, folder, BeginTransaction());
            }
            catch (PersistenceException)
            {
                throw;
            }
            catch (Exception ex)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                throw CreatePersistenceException(ex);
            }
        }


        /// <summary>
        /// Deletes the specified folder.
        /// </summary>
        /// <param name="owner">Specifies the owner of the data.</param>
        /// <param name="folder">Specifies a folder that needs to be deleted.</param>
        /// <param name="transaction">Specifies a transaction that contains this persistence operation.</param>
        /// <remarks>
        /// <para>
        /// Pass an instance of the <see cref="IFolder"/> interface as the <paramref name="folder" /> parameter.
        /// If the folder argument is null (Nothing in Visual Basic.NET) 
        /// an <see cref="ArgumentNullException"/> is thrown. In case that something goes wrong during the 
        /// persist operation, a <see cref="PersistenceException"/> is thrown.  
        /// </para>
        /// <para>
        ///	The persistence provider tries to obtain a write lock on the data over the course of the delete operation.
        /// If it's unable to do so, the method throws a <see cref="PersistenceException"/> in which the 
        /// <see cref="PersistenceException.Reason" /> property represents the <see cref="PersistenceFailureReasons" />
        /// value that describes the cause of a failure. 
        /// </para>
        /// </remarks>
        public void Delete(IUser owner, IFolder folder, IPersistenceTransaction transaction)
        {
            Utility.EnsureNotNull(owner, "owner");
            Utility.EnsureNotNull(folder, "folder");
            Utility.EnsureNotNull(transaction, "transaction");

            try
            {
                using (IPersistenceTransaction managedTransaction = transaction)
                {
                    try
                    {
                        // The folder and whatever this removes with it commit together; if
                        // anything fails, all of it is rolled back.
                        DeleteFolderImpl(owner, folder, transaction);
                        transaction.Commit();
                    }
                    catch
                    {
                        transaction.Rollback();
                        throw;
                    }
                }

                // invalidate DataItem so it can't be used again
                InvalidateDataItem(folder);
            }
            catch (Exception ex)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                throw CreatePersistenceException(ex);
            }
        }


        /// <summary>
        /// Purges the junk folder of the specified owner.
        /// </summary>
        /// <param name="owner">Specifies the owner of the data.</param>
        /// <remarks>
        /// <para>
        /// If the owner argument is null (Nothing in Visual Basic.NET) 
        /// an <see cref="ArgumentNullException"/> is thrown. In case that something goes wrong during the 
        /// persist operation, a <see cref="PersistenceException"/> is thrown.  
        /// </para>
        /// <para>
        ///	The persistence provider tries to obtain a write lock on the data over the course of the delete operation.
        /// If it's unable to do so, the method throws a <see cref="PersistenceException"/> in which the 
        /// <see cref="PersistenceException.Reason" /> property represents the <see cref="PersistenceFailureReasons" />
        /// value that describes the cause of a failure. 
        /// </para>
        /// </remarks>
        public void PurgeJunkFolder(IUser owner)
        {
            Utility.EnsureNotNull(owner, "owner");

            try
            {
                // The purge runs in a transaction of its own, which the overload below disposes.
                PurgeJunkFolder(owner, BeginTransaction());
            }
            catch (PersistenceException)
            {
                throw;
            }
            catch (Exception ex)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                throw CreatePersistenceException(ex);
            }
        }


        /// <summary>
        /// Purges the junk folder of the specified owner.
        /// </summary>
        /// <param name="transaction">Specifies a transaction that contains this persistence operation.</param>
        /// <param name="owner">Specifies the owner of the data.</param>
        /// <remarks>
        /// <para>
        /// If the owner argument is null (Nothing in Visual Basic.NET) 
        /// an <see cref="ArgumentNullException"/> is thrown. In case that something goes wrong during the 
        /// persist operation, a <see cref="PersistenceException"/> is thrown.  
        /// </para>
        /// <para>
        ///	The persistence provider tries to obtain a write lock on the data over the course of the delete operation.
        /// If it's unable to do so, the method throws a <see cref="PersistenceException"/> in which the 
        /// <see cref="PersistenceException.Reason" /> property represents the <see cref="PersistenceFailureReasons" />
        /// value that describes the cause of a failure. 
        /// </para>
        /// </remarks>
        public void PurgeJunkFolder(IUser owner, IPersistenceTransaction transaction)
        {
            Utility.EnsureNotNull(owner, "owner");
            Utility.EnsureNotNull(transaction, "transaction");

            try
            {
                using (IPersistenceTransaction managedTransaction = transaction)
                {
                    try
                    {
                        // Every message in the junk folder is purged under one commit, so a
                        // failure keeps all of them.
                        PurgeJunkFolderMessagesImpl(owner, transaction);
                        transaction.Commit();
                    }
                    catch
                    {
                        transaction.Rollback();
                        throw;
                    }
                }
            }
            catch (Exception ex)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                throw CreatePersistenceException(ex);
            }
        }


        /// <summary>
        /// Loads a collection of folders.
        /// </summary>
        /// <param name="owner">Specifies the owner of the data.</param>
        /// <param name="filter">Specifies a filter to be applied on the loaded collection.</param>
        /// <param name="collectionToUpdate">Specifies a collection to fill; a new one is created when null.</param>
        /// <remarks>
        /// <para>
        /// Returns a collection that contains an instance of the <see cref="IFolder"/> interface.
        /// If something goes wrong during the load operation, a <see cref="PersistenceException"/> is thrown.  
        /// </para>
        /// <para>
        /// The load operation can be constrained by specifying a filter in the <see cref="IDataItemCollection.Filter"/> property
        /// of the <see cref="IFolderCollection"/> interface.
        /// </para>
        /// <para>
        ///	The persistence provider tries to obtain a write lock on the data over the course of the load operation.
        /// If it's unable to do so, the method throws a <see cref="PersistenceException"/> in which the 
        /// <see cref="PersistenceException.Reason" /> property represents the <see cref="PersistenceFailureReasons" />
        /// value that describes the cause of a failure. 
        /// </para>
        /// </remarks>
        public IFolderCollection Load(IUser owner, IDataFilter filter, IFolderCollection collectionToUpdate)
        {
            Utility.EnsureNotNull(owner, "owner");
            Utility.EnsureNotNull(filter, "filter");
            // A null collectionToUpdate is replaced with a new empty folder collection before
            // loading.
            collectionToUpdate = (collectionToUpdate != null) ? collectionToUpdate : new FolderCollection();

            try
            {
                // The capacity of 100 is only a starting size; both dictionaries grow as needed.
                // The flat list maps each folder's Guid to the folder.
                Dictionary<Guid, IFolder> flatFolderList = new Dictionary<Guid, IFolder>(100);
                // Maps each child folder's Guid to its parent's Guid; the hierarchy is built from
                // this once every folder is loaded.
                Dictionary<Guid, Guid> childParentRelations = new Dictionary<Guid, Guid>(100);
                using (IPersistenceTransaction tmpTransaction = this.BeginReadonlyTransaction())
                {
                    // The first step fills the flat list and the relations, so the tree can be put
                    // together even when a child row is read before its parent.
                    LoadFolderCollectionImpl(owner, filter, collectionToUpdate, tmpTransaction, flatFolderList, childParentRelations);
                    // The collection returned is the one built from the two dictionaries, which
                    // can be a different object from collectionToUpdate.
                    IFolderCollection ret = BuildFolderCollectionImpl(flatFolderList, childParentRelations);
                    // The filter is set on the returned collection so callers can see which filter
                    // produced it.
                    ret.Filter = filter;
                    return ret;
                }
            }
            catch (Exception ex)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                throw CreatePersistenceException(ex);
            }
        }


        /// <summary>
        /// Refreshes metadata on the specified folder collection.
        /// </summary>
        /// <param name="folders">Specifies the folder collection that needs to be refreshed.</param>
        /// <remarks>
        /// <para>
        ///	Loads a lightweight version of a folder collection, in which the data item contains only 
        /// <see cref="IDataItem.DataId" />, <see cref="IDataItem.CreationTime" /> and
        /// <see cref="IDataItem.ModificationTime" /> properties populated with the data.
        /// </para>
        /// <para>
        /// In case that something goes wrong during the load operation, a <see cref="PersistenceException"/> is thrown.  
        /// </para>
        /// <para>
        ///	The persistence provider tries to obtain a write lock on the data over the course of the load operation.
        /// If it's unable to do so, the method throws a <see cref="PersistenceException"/> in which the 
        /// <see cref="PersistenceException.Reason" /> property represents the <see cref="PersistenceFailureReasons" />
        /// value that describes the cause of a failure. 
        /// </para>
        /// </remarks>
        public void RefreshMetadata(IFolderCollection folders)
        {
            Utility.EnsureNotNull(folders, "folders");
            try
            {
                // Metadata is only read, so a read-only transaction is used and never committed.
                using (IPersistenceTransaction tmpTransaction = this.BeginReadonlyTransaction())
                {
                    // Updates the folders passed in; nothing is returned.
                    RefreshMetadataImpl(folders, tmpTransaction);
                }
            }
            catch (PersistenceException)
            {
                // Unlike the load methods, a persistence exception is passed through unchanged
                // here, not wrapped again.
                throw;
            }
            catch (Exception ex)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                throw CreatePersistenceException(ex);
            }
        }

        /// <summary>
        /// Persists the specified data link.
        /// </summary>
        /// <param name="owner">Specifies the owner of the data.</param>
        /// <param name="link">Specifies a data link that needs to be persisted.</param>
        /// <remarks>
        /// <para>
        /// Pass an instance of the <see cref="IDataLink"/> interface as the <paramref name="link" /> parameter.
        /// If the data link argument is null (Nothing in Visual Basic.NET) 
        /// an <see cref="ArgumentNullException"/> is thrown. In case that something goes wrong during the 
        /// persist operation, a <see cref="PersistenceException"/> is thrown.  
        /// </para>
        /// <para>
        ///	The persistence provider tries to obtain a write lock on the data over the course of the save operation.
        /// If it's unable to do so, the method throws a <see cref="PersistenceException"/> in which the 
        /// <see cref="PersistenceException.Reason" /> property represents the <see cref="PersistenceFailureReasons" />
        /// value that describes the cause of a failure. 
        /// </para>
        /// </remarks>
        public void Save(IUser owner, IDataLink link)
        {
            Utility.EnsureNotNull(owner, "owner");
            Utility.EnsureNotNull(link, "link");

            try
            {
                // The overload below takes ownership of this transaction and disposes it after
                // commit or rollback.
                Save(owner, link, BeginTransaction());
            }
            catch (PersistenceException)
            {
                throw;
            }
            catch (Exception ex)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                throw CreatePersistenceException(ex);
            }
        }


        /// <summary>
        /// Persists a collection of data links.
        /// </summary>
        /// <param name="owner">Specifies the owner of the data.</param>
        /// <param name="links">Specifies a collection of data links that needs to be persisted.</param>
        /// <remarks>
        /// <para>
        /// Pass an instance of the <see cref="IDataLinkCollection"/> interface as the <paramref name="links" /> parameter.
        /// If the data links argument is null (Nothing in Visual Basic.NET) 
        /// an <see cref="ArgumentNullException"/> is thrown. In case that something goes wrong during the 
        /// persist operation, a <see cref="PersistenceException"/> is thrown.  
        /// </para>
        /// <para>
        ///	The persistence provider tries to obtain a write lock on the data over the course of the save operation.
        /// If it's unable to do so, the method throws a <see cref="PersistenceException"/> in which the 
        /// <see cref="PersistenceException.Reason" /> property represents the <see cref="PersistenceFailureReasons" />
        /// value that describes the cause of a failure. 
        /// </para>
        /// </remarks>
        public void Save(IUser owner, IDataLinkCollection links)
        {
            Utility.EnsureNotNull(owner, "owner");
            Utility.EnsureNotNull(links, "links");

            try
            {
                // All links in the collection go into one transaction that the overload below
                // owns.
                Save(owner, links, BeginTransaction());
            }
            catch (PersistenceException)
            {
                throw;
            }
            catch (Exception ex)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                throw CreatePersistenceException(ex);
            }
        }


        /// <summary>
        /// Persists the specified data link.
        /// </summary>
        /// <param name="owner">Specifies the owner of the data.</param>
        /// <param name="link">Specifies a data link that needs to be persisted.</param>
        /// <param name="transaction">Specifies a transaction that contains this persistence operation.</param>
        /// <remarks>
        /// <para>
        /// Pass an instance of the <see cref="IDataLink"/> interface as the <paramref name="link" /> parameter.
        /// If the data link argument is null (Nothing in Visual Basic.NET) 
        /// an <see cref="ArgumentNullException"/> is thrown. In case that something goes wrong during the 
        /// persist operation, a <see cref="PersistenceException"/> is thrown.  
        /// </para>
        /// <para>
        ///	The persistence provider tries to obtain a write lock on the data over the course of the save operation.
        /// If it's unable to do so, the method throws a <see cref="PersistenceException"/> in which the 
        /// <see cref="PersistenceException.Reason" /> property represents the <see cref="PersistenceFailureReasons" />
        /// value that describes the cause of a failure. 
        /// </para>
        /// </remarks>
        public void Save(IUser owner, IDataLink link, IPersistenceTransaction transaction)
        {
            Utility.EnsureNotNull(owner, "owner");
            Utility.EnsureNotNull(link, "link");
            Utility.EnsureNotNull(transaction, "transaction");

            try
            {
                // This method disposes the transaction it was given, so it can't be used for more
                // work afterwards.
                using (transaction)
                {
                    try
                    {
                        // The link is written and then committed; a failure in either step is
                        // rolled back.
                        SaveDataLinkImpl(owner, link, transaction);
                        transaction.Commit();
                    }
                    catch
                    {
                        transaction.Rollback();
                        throw;
                    }
                }
            }
            catch (Exception ex)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                throw CreatePersistenceException(ex);
            }
        }


        /// <summary>
        /// Persists a collection of data links.
        /// </summary>
        /// <param name="owner">Specifies the owner of the data.</param>
        /// <param name="links">Specifies a collection of data links that needs to be persisted.</param>        
        /// <param name="transaction">Specifies a transaction that contains this persistence operation.</param>
        /// <remarks>
        /// <para>
        /// Pass an instance of the <see cref="IDataLinkCollection"/> interface as the <paramref name="links" /> parameter.
        /// If the data links argument is null (Nothing in Visual Basic.NET) 
        /// an <see cref="ArgumentNullException"/> is thrown. In case that something goes wrong during the 
        /// persist operation, a <see cref="PersistenceException"/> is thrown.  
        /// </para>
        /// <para>
        ///	The persistence provider tries to obtain a write lock on the data over the course of the save operation.
        /// If it's unable to do so, the method throws a <see cref="PersistenceException"/> in which the 
        /// <see cref="PersistenceException.Reason" /> property represents the <see cref="PersistenceFailureReasons" />
        /// value that describes the cause of a failure. 
        /// </para>
        /// </remarks>
        public void Save(IUser owner, IDataLinkCollection links, IPersistenceTransaction transaction)
        {
            Utility.EnsureNotNull(owner, "owner");
            Utility.EnsureNotNull(links, "links");
            Utility.EnsureNotNull(transaction, "transaction");

            try
            {
                using (transaction)
                {
                    try
                    {
                        // The collection commits as one unit, so if one link fails, none of them
                        // are kept.
                        SaveDataLinksImpl(owner, links, transaction);
                        transaction.Commit();
                    }
                    catch
                    {
                        transaction.Rollback();
                        throw;
                    }
                }
            }
            catch (Exception ex)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                throw CreatePersistenceException(ex);
            }
        }


        /// <summary>
        /// Loads a collection of data links.
        /// </summary>
        /// <param name="owner">Specifies the owner of the data.</param>
        /// <param name="filter">Specifies a filter to be applied on the loaded collection.</param>
        /// <param name="collectionToUpdate">Specifies a collection to fill; a new one is created when null.</param>
        /// <remarks>
        /// <para>
        /// Returns a collection that contains an instance of the <see cref="IDataLink"/> interface.
        /// If something goes wrong during the load operation, a <see cref="PersistenceException"/> is thrown.  
        /// </para>
        /// <para>
        /// The load operation can be constrained by specifying a filter in the <see cref="IDataItemCollection.Filter"/> property
        /// of the <see cref="IDataLinkCollection"/> interface.
        /// </para>
        /// <para>
        ///	The persistence provider tries to obtain a write lock on the data over the course of the load operation.
        /// If it's unable to do so, the method throws a <see cref="PersistenceException"/> in which the 
        /// <see cref="PersistenceException.Reason" /> property represents the <see cref="PersistenceFailureReasons" />
        /// value that describes the cause of a failure. 
        /// </para>
        /// </remarks>
        public IDataLinkCollection Load(IUser owner, IDataFilter filter, IDataLinkCollection collectionToUpdate)
        {
            Utility.EnsureNotNull(owner, "owner");
            Utility.EnsureNotNull(filter, "filter");
            // A null collectionToUpdate is replaced with a new empty link collection.
            collectionToUpdate = (collectionToUpdate != null) ? collectionToUpdate : new DataLinkCollection();

            try
            {
                using (IPersistenceTransaction tmpTransaction = BeginReadonlyTransaction())
                {
                    // This returns whatever the implementation returns, and sets no Filter on it,
                    // unlike the folder and contact loads.
                    return LoadDataLinkCollectionImpl(owner, filter, collectionToUpdate, tmpTransaction);
                }
            }
            catch (Exception ex)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                throw CreatePersistenceException(ex);
            }
        }


        /// <summary>
        /// Deletes the specified data link from a folder.
        /// </summary>
        /// <param name="owner">Specifies the owner of the data.</param>
        /// <param name="link">Specifies a data link that needs to be deleted.</param>
        /// <remarks>
        /// <para>
        /// Pass an instance of the <see cref="IDataLink"/> interface as the <paramref name="link" /> parameter.
        /// If the data link argument is null (Nothing in Visual Basic.NET) 
        /// an <see cref="ArgumentNullException"/> is thrown. In case that something goes wrong during the 
        /// persist operation, a <see cref="PersistenceException"/> is thrown.  
        /// </para>
        /// <para>
        ///	The persistence provider tries to obtain a write lock on the data over the course of the delete operation.
        /// If it's unable to do so, the method throws a <see cref="PersistenceException"/> in which the 
        /// <see cref="PersistenceException.Reason" /> property represents the <see cref="PersistenceFailureReasons" />
        /// value that describes the cause of a failure. 
        /// </para>
        /// </remarks>
        public void Delete(IUser owner, IDataLink link)
        {
            Utility.EnsureNotNull(owner, "owner");
            Utility.EnsureNotNull(link, "link");

            try
            {
                // The overload below disposes the transaction opened here.
                Delete(owner, link, BeginTransaction());
            }
            catch (PersistenceException)
            {
                throw;
            }
            catch (Exception ex)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                throw CreatePersistenceException(ex);
            }
        }


        /// <summary>
        /// Deletes the specified link from a folder.
        /// </summary>
        /// <param name="owner">Specifies the owner of the data.</param>
        /// <param name="link">Specifies a link that needs to be deleted.</param>
        /// <param name="transaction">Specifies a transaction that contains this persistence operation.</param>
        /// <remarks>
        /// <para>
        /// Pass an instance of the <see cref="IDataLink"/> interface as the <paramref name="link" /> parameter.
        /// If the link argument is null (Nothing in Visual Basic.NET) 
        /// an <see cref="ArgumentNullException"/> is thrown. In case that something goes wrong during the 
        /// persist operation, a <see cref="PersistenceException"/> is thrown.  
        /// </para>
        /// <para>
        ///	The persistence provider tries to obtain a write lock on the data over the course of the delete operation.
        /// If it's unable to do so, the method throws a <see cref="PersistenceException"/> in which the 
        /// <see cref="PersistenceException.Reason" /> property represents the <see cref="PersistenceFailureReasons" />
        /// value that describes the cause of a failure. 
        /// </para>
        /// </remarks>
        public void Delete(IUser owner, IDataLink link, IPersistenceTransaction transaction)
        {
            Utility.EnsureNotNull(owner, "owner");
            Utility.EnsureNotNull(link, "link");
            Utility.EnsureNotNull(transaction, "transaction");

            try
            {
                using (IPersistenceTransaction managedTransaction = transaction)
                {
                    try
                    {
                        // The delete and its commit share the caller's transaction, which is
                        // disposed when this block ends.
                        DeleteDataLinkImpl(owner, link, transaction);
                        transaction.Commit();
                    }
                    catch
                    {
                        transaction.Rollback();
                        throw;
                    }
                }

                // invalidate DataItem so it can't be used again
                InvalidateDataItem(link);
            }
            catch (Exception ex)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                throw CreatePersistenceException(ex);
            }
        }

        /// <summary>
        /// Persists the specified contact.
        /// </summary>
        /// <param name="owner">Specifies the owner of the data.</param>
        /// <param name="contact">Specifies a contact that needs to be persisted.</param>
        /// <remarks>
        /// <para>
        /// Pass an instance of the <see cref="IContact"/> interface as the <paramref name="contact" /> parameter.
        /// If the contact argument is null (Nothing in Visual Basic.NET) 
        /// an <see cref="ArgumentNullException"/> is thrown. In case that something goes wrong during the 
        /// persist operation, a <see cref="PersistenceException"/> is thrown.  
        /// </para>
        /// <para>
        ///	The persistence provider tries to obtain a write lock on the data over the course of the save operation.
        /// If it's unable to do so, the method throws a <see cref="PersistenceException"/> in which the 
        /// <see cref="PersistenceException.Reason" /> property represents the <see cref="PersistenceFailureReasons" />
        /// value that describes the cause of a failure. 
        /// </para>
        /// </remarks>
        public void Save(IUser owner, IContact contact)
        {
            Utility.EnsureNotNull(owner, "owner");
            Utility.EnsureNotNull(contact, "contact");

            try
            {
                // The contact is saved in a new transaction that the overload below owns and
                // disposes.
                Save(owner, contact, BeginTransaction());
            }
            catch (PersistenceException)
            {
                throw;
            }
            catch (Exception ex)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                throw CreatePersistenceException(ex);
            }
        }


        /// <summary>
        /// Persists a collection of contacts.
        /// </summary>
        /// <param name="owner">Specifies the owner of the data.</param>
        /// <param name="contacts">Specifies a collection of contacts that needs to be persisted.</param>
        /// <remarks>
        /// <para>
        /// Pass an instance of the <see cref="IContactCollection"/> interface as the <paramref name="contacts" /> parameter.
        /// If the contacts argument is null (Nothing in Visual Basic.NET) 
        /// an <see cref="ArgumentNullException"/> is thrown. In case that something goes wrong during the 
        /// persist operation, a <see cref="PersistenceException"/> is thrown.  
        /// </para>
        /// <para>
        ///	The persistence provider tries to obtain a write lock on the data over the course of the save operation.
        /// If it's unable to do so, the method throws a <see cref="PersistenceException"/> in which the 
        /// <see cref="PersistenceException.Reason" /> property represents the <see cref="PersistenceFailureReasons" />
        /// value that describes the cause of a failure. 
        /// </para>
        /// </remarks>
        public void Save(IUser owner, IContactCollection contacts)
        {
            Utility.EnsureNotNull(owner, "owner");
            Utility.EnsureNotNull(contacts, "contacts");

            try
            {
                // One new transaction covers every contact in the collection.
                Save(owner, contacts, BeginTransaction());
            }
            catch (PersistenceException)
            {
                throw;
            }
            catch (Exception ex)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                throw CreatePersistenceException(ex);
            }
        }


        /// <summary>
        /// Persists the specified contact.
        /// </summary>
        /// <param name="owner">Specifies the owner of the data.</param>
        /// <param name="contact">Specifies a contact that needs to be persisted.</param>
        /// <param name="transaction">Specifies a transaction that contains this persistence operation.</param>
        /// <remarks>
        /// <para>
        /// Pass an instance of the <see cref="IContact"/> interface as the <paramref name="contact" /> parameter.
        /// If the contact argument is null (Nothing in Visual Basic.NET) 
        /// an <see cref="ArgumentNullException"/> is thrown. In case that something goes wrong during the 
        /// persist operation, a <see cref="PersistenceException"/> is thrown.  
        /// </para>
        /// <para>
        ///	The persistence provider tries to obtain a write lock on the data over the course of the save operation.
        /// If it's unable to do so, the method throws a <see cref="PersistenceException"/> in which the 
        /// <see cref="PersistenceException.Reason" /> property represents the <see cref="PersistenceFailureReasons" />
        /// value that describes the cause of a failure. 
        /// </para>
        /// </remarks>
        public void Save(IUser owner, IContact contact, IPersistenceTransaction transaction)
        {
            Utility.EnsureNotNull(owner, "owner");
            Utility.EnsureNotNull(contact, "contact");
            Utility.EnsureNotNull(transaction, "transaction");

            try
            {
                using (transaction)
                {
                    try
                    {
                        // The contact is visible in storage only after the commit that follows.
                        SaveContactImpl(owner, contact, transaction);
                        transaction.Commit();
                    }
                    catch
                    {
                        transaction.Rollback();
                        throw;
                    }
                }
            }
            catch (Exception ex)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                throw CreatePersistenceException(ex);
            }
        }


        /// <summary>
        /// Persists a collection of contacts.
        /// </summary>
        /// <param name="owner">Specifies the owner of the data.</param>
        /// <param name="contacts">Specifies a collection of contacts that needs to be persisted.</param>        
        /// <param name="transaction">Specifies a transaction that contains this persistence operation.</param>
        /// <remarks>
        /// <para>
        /// Pass an instance of the <see cref="IContactCollection"/> interface as the <paramref name="contacts" /> parameter.
        /// If the contacts argument is null (Nothing in Visual Basic.NET) 
        /// an <see cref="ArgumentNullException"/> is thrown. In case that something goes wrong during the 
        /// persist operation, a <see cref="PersistenceException"/> is thrown.  
        /// </para>
        /// <para>
        ///	The persistence provider tries to obtain a write lock on the data over the course of the save operation.
        /// If it's unable to do so, the method throws a <see cref="PersistenceException"/> in which the 
        /// <see cref="PersistenceException.Reason" /> property represents the <see cref="PersistenceFailureReasons" />
        /// value that describes the cause of a failure. 
        /// </para>
        /// </remarks>
        public void Save(IUser owner, IContactCollection contacts, IPersistenceTransaction transaction)
        {
            Utility.EnsureNotNull(owner, "owner");
            Utility.EnsureNotNull(contacts, "contacts");
            Utility.EnsureNotNull(transaction, "transaction");

            try
            {
                using (transaction)
                {
                    try
                    {
                        // All contacts commit together; any failure rolls back the whole
                        // collection.
                        SaveContactsImpl(owner, contacts, transaction);
                        transaction.Commit();
                    }
                    catch
                    {
                        transaction.Rollback();
                        throw;
                    }
                }
            }
            catch (Exception ex)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                throw CreatePersistenceException(ex);
            }
        }


        /// <summary>
        /// Loads a collection of contacts.
        /// </summary>
        /// <param name="owner">Specifies the owner of the data.</param>
        /// <param name="filter">Specifies a filter to be applied on the loaded collection.</param>
        /// <param name="collectionToUpdate">Specifies a collection to fill; a new one is created when null.</param>
        /// <remarks>
        /// <para>
        /// Returns a collection that contains an instance of the <see cref="IContact"/> interface.
        /// If something goes wrong during the load operation, a <see cref="PersistenceException"/> is thrown.
        /// </para>
        /// <para>
        /// The load operation can be constrained by specifying a filter in the <see cref="IDataItemCollection.Filter"/> property
        /// of the <see cref="IContactCollection"/> interface.
        /// </para>
        /// <para>
        ///	The persistence provider tries to obtain a write lock on the data over the course of the load operation.
        /// If it's unable to do so, the method throws a <see cref="PersistenceException"/> in which the 
        /// <see cref="PersistenceException.Reason" /> property represents the <see cref="PersistenceFailureReasons" />
        /// value that describes the cause of a failure. 
        /// </para>
        /// </remarks>
        public IContactCollection Load(IUser owner, IDataFilter filter, IContactCollection collectionToUpdate)
        {
            Utility.EnsureNotNull(owner, "owner");
            Utility.EnsureNotNull(filter, "filter");
            // A null collectionToUpdate is replaced with a new empty contact collection.
            collectionToUpdate = (collectionToUpdate != null) ? collectionToUpdate : new ContactCollection();

            try
            {
                using (IPersistenceTransaction tmpTransaction = BeginReadonlyTransaction())
                {
                    IContactCollection ret = LoadContactCollectionImpl(owner, filter, collectionToUpdate, tmpTransaction);
                    // The filter is recorded on the returned collection, as the folder load does.
                    ret.Filter = filter;
                    return ret;
                }
            }
            catch (Exception ex)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                throw CreatePersistenceException(ex);
            }
        }


        /// <summary>
        /// Deletes the specified contact from a folder.
        /// </summary>
        /// <param name="owner">Specifies the owner of the data.</param>
        /// <param name="contact">Specifies a contact that needs to be deleted.</param>
        /// <remarks>
        /// <para>
        /// Pass an instance of the <see cref="IContact"/> interface as the <paramref name="contact" /> parameter.
        /// If the contact argument is null (Nothing in Visual Basic.NET) 
        /// an <see cref="ArgumentNullException"/> is thrown. In case that something goes wrong during the 
        /// persist operation, a <see cref="PersistenceException"/> is thrown.  
        /// </para>
        /// <para>
        ///	The persistence provider tries to obtain a write lock on the data over the course of the delete operation.
        /// If it's unable to do so, the method throws a <see cref="PersistenceException"/> in which the 
        /// <see cref="PersistenceException.Reason" /> property represents the <see cref="PersistenceFailureReasons" />
        /// value that describes the cause of a failure. 
        /// </para>
        /// </remarks>
        public void Delete(IUser owner, IContact contact)
        {
            Utility.EnsureNotNull(owner, "owner");
            Utility.EnsureNotNull(contact, "contact");

            try
            {
                Delete(owner, contact, BeginTransaction());
            }
            catch (PersistenceException)
            {
                throw;
            }
            catch (Exception ex)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                throw CreatePersistenceException(ex);
            }
        }


        /// <summary>
        /// Deletes the specified contact from a folder.
        /// </summary>
        /// <param name="owner">Specifies the owner of the data.</param>
        /// <param name="contact">Specifies a contact that needs to be deleted.</param>
        /// <param name="transaction">Specifies a transaction that contains this persistence operation.</param>
        /// <remarks>
        /// <para>
        /// Pass an instance of the <see cref="IContact"/> interface as the <paramref name="contact" /> parameter.
        /// If the contact argument is null (Nothing in Visual Basic.NET) 
        /// an <see cref="ArgumentNullException"/> is thrown. In case that something goes wrong during the 
        /// persist operation, a <see cref="PersistenceException"/> is thrown.  
        /// </para>
        /// <para>
        ///	The persistence provider tries to obtain a write lock on the data over the course of the delete operation.
        /// If it's unable to do so, the method throws a <see cref="PersistenceException"/> in which the 
        /// <see cref="PersistenceException.Reason" /> property represents the <see cref="PersistenceFailureReasons" />
        /// value that describes the cause of a failure. 
        /// </para>
        /// </remarks>
        public void Delete(IUser owner, IContact contact, IPersistenceTransaction transaction)
        {
            Utility.EnsureNotNull(owner, "owner");
            Utility.EnsureNotNull(contact, "contact");
            Utility.EnsureNotNull(transaction, "transaction");

            try
            {
                using (IPersistenceTransaction managedTransaction = transaction)
                {
                    try
                    {
                        // The contact row is removed and committed in the caller's transaction,
                        // which is disposed afterwards.
                        DeleteContactImpl(owner, contact, transaction);
                        transaction.Commit();
                    }
                    catch
                    {
                        transaction.Rollback();
                        throw;
                    }
                }

                // invalidate DataItem so it can't be used again
                InvalidateDataItem(contact);
            }
            catch (Exception ex)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                throw CreatePersistenceException(ex);
            }
        }


        /// <summary>
        /// Saves the specified property collection to the storage.
        /// </summary>
        /// <param name="owner">Specifies owner of the data.</param>
        /// <param name="key">Specifies the key representing the address in which the data will be stored.</param>
        /// <param name="data">Specifies a property collection that needs to be stored.</param>
        /// <remarks>
        /// <para>
        /// Pass an instance of the <see cref="Velnelin.Core.IPropertyCollection"/> interface as the <paramref name="data" /> parameter.
        /// If the owner, key or data argument is null (Nothing in Visual Basic.NET) 
        /// an <see cref="ArgumentNullException"/> is thrown. In case that something goes wrong during the 
        /// persist operation, a <see cref="PersistenceException"/> is thrown.  
        /// </para>
        /// <para>
        ///	The persistence provider tries to obtain a write lock on the data over the course of the save operation.
        /// If it's unable to do so, the method throws a <see cref="PersistenceException"/> in which the 
        /// <see cref="PersistenceException.Reason" /> property represents the <see cref="PersistenceFailureReasons" />
        /// value that describes the cause of a failure. 
        /// </para>
        /// </remarks>
        public void Save(IUser owner, string key, Velnelin.Core.IPropertyCollection data)
        {
            Utility.EnsureNotNull(owner, "owner");
            // Only null is rejected here; this method does not check whether the key is empty.
            Utility.EnsureNotNull(key, "key");
            Utility.EnsureNotNull(data, "data");

            try
            {
                // The property collection is stored under the key in a new transaction, which the
                // four-argument overload takes over.
                Save(owner, key, data, BeginTransaction());
            }
            catch (PersistenceException)
            {
                // Rethrown unchanged, since the overload below has already wrapped and logged it.
                throw;
            }
            catch (Exception ex)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                throw CreatePersistenceException(ex);
            }
        }

    }
}
