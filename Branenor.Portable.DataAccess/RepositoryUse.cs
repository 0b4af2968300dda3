/*
 * Wraps an IRepository in a typed view so calls for one model type name T once. RepositoryOf keeps
 * the repository it was given and passes each call straight to the generic method.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Branenor.Portable.DataAccess
{
    /// <summary>
    /// IRepository.Use&lt;T&gt;(): the repository's calls for one model type, so T need not be
    /// repeated on each call.
    /// </summary>
    public static class RepositoryUse
    {
        /// <summary>
        /// Each call creates a new wrapper, and the wrapper holds no state other than the
        /// repository.
        /// </summary>
        public static RepositoryOf<T> Use<T>(this IRepository repository) where T : class, new()
        {
            return new RepositoryOf<T>(repository);
        }
    }

    public class RepositoryOf<T> where T : class, new()
    {
        private readonly IRepository _repository;

        public RepositoryOf(IRepository repository)
        {
            _repository = repository;
        }

        public T Get(Expression<Func<T, bool>> func)
        {
            return _repository.Get<T>(func);
        }

        /// <summary>
        /// The skip and take counts page the rows after filtering by whereExpr and ordering
        /// newest-first by orderExpr.
        /// </summary>
        public List<T> GetListOrderByDesc(Expression<Func<T, bool>> whereExpr, Expression<Func<T, DateTime>> orderExpr, int skipCount, int takeCount)
        {
            return _repository.GetListOrderByDesc<T>(whereExpr, orderExpr, skipCount, takeCount);
        }
    }
}
