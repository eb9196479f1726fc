using System;

namespace BelmeLor.Common
{
    /// <summary>
    /// 作用域动作：创建时执行进入动作，释放时执行退出动作（仅一次）
    /// </summary>
    public sealed class DisposeAction : IDisposable
    {
        private Action? _onDispose;

        /// <summary>
        /// 立即执行 onEnter，并保存 onDispose 供 Dispose 时执行
        /// </summary>
        /// <param name="onEnter"> 进入动作 </param>
        /// <param name="onDispose"> 退出动作 </param>
        public DisposeAction(Action onEnter, Action onDispose)
        {
            onEnter?.Invoke();
            _onDispose = onDispose;
        }

        /// <summary>
        /// 执行退出动作；再次调用不会重复执行
        /// </summary>
        public void Dispose()
        {
            Action? onDispose = _onDispose;
            _onDispose = null;
            onDispose?.Invoke();
        }
    }
}
